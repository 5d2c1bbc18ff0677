/*
 * Runs a short scene: after an intro the hero speaks and a hand pointer appears, then tapping part
 * of the pyramid opens a door, walks the hero off and loads the next scene. Init, HeroAnimation
 * and OpentheDoor run as one chain of coroutines. Update reads taps only while the game manager's
 * b_input flag is on. The tree and the grass react to taps at any time with their click animation
 * followed by their idle one.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
public class sMath_level112 : MonoBehaviour
{
    //存在树和草的交互
    public DragonBones.UnityArmatureComponent grass;
    public DragonBones.UnityArmatureComponent tree;
    public GameObject Hero;
    public GameObject OpenDoor;
    public GameObject HandPoint;
    GameObject cur_obj;
    /// <summary>
    /// Set only after the hero's talk4 animation finishes, so pyramid taps before then do nothing
    /// even though the pointer is already showing.
    /// </summary>
    bool b_click;
    public GameObject clickparticle;
    /// <summary>
    /// Cleared by OpentheDoor so the door sequence starts at most once; later pyramid taps only
    /// replay the particle and the sound.
    /// </summary>
    bool b_next=true;
    private void Start()
    {
        StartCoroutine(Init());
    }
    private void Update()
    {
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (Input.GetMouseButtonDown(0))
            {
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    Debug.Log(cur_obj.name);
                    if (cur_obj.name == "tree")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrassAndTree("tree"));
                    }
                    else if (cur_obj.name == "grass")
                    {
                        sMath_AudioManager.playSoundMusic("click2", 1.0f);
                        StartCoroutine(ClickGrassAndTree("grass"));
                    }
                    // Any tapped object whose parent is named pyramid counts as a pyramid tap.
                    if (b_click&&cur_obj.transform.parent.name=="pyramid")
                    {
                        HandPoint.SetActive(false);
                        sMath_GameManager.getInstance().PlayParticle(clickparticle);
                        sMath_AudioManager.playSoundMusic("click1", 1.0f);
                        if (b_next)
                        {
                            StartCoroutine(OpentheDoor());
                        }
                    }
                }
                cur_obj = null;
            }
        }
    }
    IEnumerator Init()
    {
        yield return new WaitForSeconds(1f);
        Hero.GetComponent<Animator>().enabled = true;
        // Input turns on once the hero's entry animation state has played through.
        yield return new WaitForSeconds(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        sMath_GameManager.getInstance().ephemeralData.b_input= true;
        StartCoroutine(HeroAnimation());
    }
    IEnumerator HeroAnimation()
    {
        DragonBones.UnityArmatureComponent heroArmature = Hero.GetComponent<DragonBones.UnityArmatureComponent>();
        heroArmature.animation.Play("stand1");
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        heroArmature.animation.Play("talk3");
        sMath_AudioManager.playVoiceMusic("dogVoice7", 1.0f);
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice7"].length);
        HandPoint.SetActive(true);
        heroArmature.animation.Play("talk4");
        yield return new WaitForSeconds(heroArmature.animation.lastAnimationState.totalTime);
        b_click = true;
    }
    IEnumerator OpentheDoor()
    {
        b_next = false;
        // b_next is cleared before the first yield, so another tap on a later frame can't start a
        // second door sequence.
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        OpenDoor.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(OpenDoor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        Hero.GetComponent<Animator>().SetTrigger("playing");
        // One frame lets the Animator enter the state set by the trigger; the walk-off itself is
        // timed by the fixed 4 s wait.
        yield return 0;
        Debug.Log(Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        yield return new WaitForSeconds(4f);
        AdManager.Instance.LoadPopAd();
        StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.1.3", 0.5f));
    }
    IEnumerator ClickGrassAndTree(string cur_name)
    {
        if (cur_name == "tree")
        {
            tree.animation.Play("tree_click");
            yield return new WaitForSeconds(tree.animation.lastAnimationState.totalTime);
            // After the click animation, the idle animation plays and is waited out before the
            // coroutine ends.
            tree.animation.Play("tree");
            yield return new WaitForSeconds(tree.animation.lastAnimationState.totalTime);
        }
        else if (cur_name == "grass")
        {
            grass.animation.Play("grass_click");
            yield return new WaitForSeconds(grass.animation.lastAnimationState.totalTime);
            grass.animation.Play("grass");
            yield return new WaitForSeconds(grass.animation.lastAnimationState.totalTime);
        }
    }
}
