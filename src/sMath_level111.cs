/*
 * Runs a scripted dialogue scene. After a short intro, the hero and the chief trade voice lines.
 * Then a panel over the Mask steps through five line/number sprite pairs while the chief speaks
 * one clip per pair. The steps are chained coroutines, and the panel loop passes back through
 * Update, which starts ShowTalkKuang again whenever b_TalkKuang is set, so it advances only while
 * the game manager's b_input flag is true. CurNum is the shared cursor into the sprite arrays and
 * the voice clip names, and b_next gates leaving for the next scene. Tapping the chief replays the
 * panel from the start with a skip button, and skipping jumps to the closing.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
public class sMath_level111 : MonoBehaviour
{
    public GameObject Hero;
    DragonBones.UnityArmatureComponent heroArmature;
    DragonBones.UnityArmatureComponent chiefArmature;
    public GameObject chief;
    public GameObject Mask;
    public UnityArmatureComponent[] grass;
    public SpriteRenderer lineNumPos;
    public SpriteRenderer NumPos;
    public Sprite[] lineNumSprite;
    public Sprite[] NumSprite;
    GameObject cur_obj;
    /// <summary>
    /// Set when one panel step finishes; Update clears it and starts the next step, so each set
    /// advances the chain by exactly one step.
    /// </summary>
    bool b_TalkKuang;
    /// <summary>
    /// Becomes true only when a closing ends with the chief collider still on; then a tap on empty
    /// space leaves for the next scene.
    /// </summary>
    bool b_next;
    /// <summary>
    /// Index of the panel step, used for the sprites and for the chief clip name (chiefVoice plus
    /// CurNum plus 5); the value 5 means all steps are done.
    /// </summary>
    int CurNum;
    /// <summary>
    /// Marks a replay started by tapping the chief, so that its first panel step shows the skip
    /// button and replays the panel's show animation.
    /// </summary>
    bool b_Second;
    public GameObject Button_skip;
    public GameObject clickparticle;
    private void Start()
    {
        heroArmature = Hero.GetComponent<UnityArmatureComponent>();
        chiefArmature = chief.GetComponent<UnityArmatureComponent>();
        Button_skip.GetComponent<Button>().onClick.AddListener(Button_SkipClick);
        StartCoroutine(Init());
    }
    private void Update()
    {
        // Taps and the panel chain are both ignored until Init turns b_input on.
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (b_TalkKuang)
            {
                b_TalkKuang = false;
                StartCoroutine(ShowTalkKuang(CurNum));
            }
            if (Input.GetMouseButtonDown(0))
            {
                // The object is picked on press and acted on at release, wherever the release
                // lands.
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    if (cur_obj.name == "grass1")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrass1());
                    }
                    else if (cur_obj.name == "grass2")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrass2());
                    }
                    else if (cur_obj.name == "chief")
                    {
                        // Replay restarts the panel at step 0. The collider stays off until the
                        // closing so the chief can't be tapped again mid-replay, and b_next is
                        // cleared so an empty tap can't leave meanwhile.
                        b_Second = true;
                        b_next = false;
                        chief.GetComponent<BoxCollider2D>().enabled = false;
                        CurNum = 0;
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ChiefClick());
                    }
                }
                else
                { 
                    // A press on no object is the continue tap; b_next is cleared first so a
                    // second tap during the scene change does nothing.
                    if (b_next)
                    {
                        b_next = false;
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        AdManager.Instance.LoadPopAd();//加载广告
                        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.2", 0.5f));
                    }
                }
                cur_obj = null;
            }
        }
    }
    IEnumerator Init()
    {
        // The grass is held still until tapped; each tap plays its click animation once and then
        // stops it again.
        grass[0].animation.Stop();
        grass[1].animation.Stop();
        yield return 0;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
        Hero.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(2f);
        StartCoroutine(talkScene1());
    }
    IEnumerator talkScene1()
    {
        // The chief can't be tapped until the first panel pass has ended.
        chief.GetComponent<BoxCollider2D>().enabled = false;
        heroArmature.animation.Play("stand1");
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        heroArmature.animation.Play("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice1", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice1"].length);
        heroArmature.animation.Play("stand1");
        chiefArmature.animation.Play("sigh_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice1", 1.0f);
        // The chief switches from sighing to talking 1 s into chiefVoice1, and the next wait still
        // uses the full clip length, so the hero's next line starts about 1 s after that clip
        // ends.
        yield return new WaitForSeconds(1f);
        chiefArmature.animation.Play("talk_sit");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice1"].length);
        chiefArmature.animation.Play("chief");
        heroArmature.animation.Play("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice2", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice2"].length);
        heroArmature.animation.Play("stand1");
        chiefArmature.animation.Play("talk_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice2", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice2"].length);
        chiefArmature.animation.Play("chief");
        heroArmature.animation.Play("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice3", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice3"].length);
        heroArmature.animation.Play("stand1");
        chiefArmature.animation.Play("talk_sit");
        sMath_AudioManager.playVoiceMusic("chiefVoice4", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice4"].length);
        chiefArmature.animation.Play("chief");
        heroArmature.animation.Play("talk1");
        sMath_AudioManager.playVoiceMusic("dogVoice5", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice5"].length);
        heroArmature.animation.Play("stand1");
        StartCoroutine(talkScene2());
    }
    IEnumerator talkScene2()
    {
        //兽人给出2条线和2个橄榄球
        if (!Mask.GetComponent<Animator>().enabled)
        {
            Mask.GetComponent<Animator>().enabled = true;
        }
        else
        {
            Mask.GetComponent<Animator>().SetTrigger("playing");
        }
        yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        yield return StartCoroutine(ShowTalkKuang(CurNum));
    }
    /// <summary>
    /// cur_num picks the sprites while CurNum picks the voice clip and drives the chain. The very
    /// first call takes the first branch because the panel Animator starts disabled, and every
    /// later call takes the second.
    /// </summary>
    IEnumerator ShowTalkKuang(int cur_num)
    {
        if (!Mask.transform.GetChild(0).GetComponent<Animator>().enabled)
        {
            // First pass: step 0 plays chiefVoice5, then CurNum becomes 1 and Update calls again
            // with 1.
            lineNumPos.sprite = lineNumSprite[cur_num];
            NumPos.sprite = NumSprite[cur_num];
            Mask.transform.GetChild(0).GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            chiefArmature.animation.Play("talk_sit");
            sMath_AudioManager.playVoiceMusic("chiefVoice5", 1.0f);
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice5"].length);
            chiefArmature.animation.Play("chief");
            yield return new WaitForSeconds(1f);
            CurNum++;
            b_TalkKuang = true;
        }
        else if (Mask.transform.GetChild(0).GetComponent<Animator>().enabled)
        {
            // On the first pass, steps 1 to 4 play chiefVoice6 to chiefVoice9; a replay starts at
            // 0 and plays chiefVoice5 to chiefVoice9, so both sprite arrays need at least five
            // entries.
            if (CurNum <= 4)
            {
                lineNumPos.sprite = lineNumSprite[cur_num];
                NumPos.sprite = NumSprite[cur_num];
                if (b_Second)
                {
                    Button_skip.SetActive(true);
                    b_Second = false;
                    Mask.transform.GetChild(0).GetComponent<Animator>().SetTrigger("show");
                    yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                }
                chiefArmature.animation.Play("talk_sit");
                int cur_i = CurNum + 5;
                sMath_AudioManager.playVoiceMusic("chiefVoice" + cur_i, 1f);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["chiefVoice" + cur_i].length);
                chiefArmature.animation.Play("chief");
                yield return new WaitForSeconds(1f);
                CurNum++;
                // After step 4, CurNum is 5 and no further step is queued; the closing below runs
                // within this same call.
                if (CurNum != 5)
                {
                    b_TalkKuang = true;
                }
            }
            // Also reached directly from Button_SkipClick, which sets CurNum to 5 so that the step
            // block above is passed over.
            if (CurNum == 5)
            {
                if (Button_skip.activeSelf)
                {
                    Button_skip.SetActive(false);
                }
                Mask.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Exit");
                yield return new WaitForSeconds(Mask.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                chiefArmature.animation.Play("chief");
                // Re-enabling the collider lets the chief be tapped to replay the panel.
                chief.GetComponent<BoxCollider2D>().enabled = true;
                b_TalkKuang = false;
                Mask.GetComponent<Animator>().SetTrigger("Exit");
                yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
                sMath_AudioManager.playVoiceMusic("dogVoice6", 1.0f);
                yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice6"].length);
                Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
                // A chief tap during this closing has turned the collider off and started a replay;
                // then only the replay's own closing allows leaving.
                b_next = chief.GetComponent<BoxCollider2D>().enabled;
            }
        }
    }
    IEnumerator ChiefClick()
    {
        // Plays click_sit once and waits its full length before the replay starts.
        chief.GetComponent<UnityArmatureComponent>().animation.Play("click_sit", 1);
        yield return new WaitForSeconds(chief.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        chief.GetComponent<UnityArmatureComponent>().animation.Play("chief");
        StartCoroutine(talkScene2());
    }
    IEnumerator ClickGrass1()
    {
        grass[0].animation.Play("grass01_click");
        yield return new WaitForSeconds(grass[0].animation.lastAnimationState.totalTime);
        grass[0].animation.Stop();
    }
    IEnumerator ClickGrass2()
    {
        grass[1].animation.Play("grass02_click");
        yield return new WaitForSeconds(grass[1].animation.lastAnimationState.totalTime);
        grass[1].animation.Stop();
    }
    void Button_SkipClick()
    {
        // Stops every coroutine on this component, including the running replay step and any grass
        // click in progress, so no old step can still reach its CurNum++ or set b_TalkKuang.
        StopAllCoroutines();
        // With CurNum at 5, the call below goes straight to the closing, hiding the skip button
        // and re-enabling the chief.
        CurNum = 5;
        StartCoroutine(ShowTalkKuang(CurNum - 1));
    }

}
