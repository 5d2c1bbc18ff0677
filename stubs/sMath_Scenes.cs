// Stand-in for the two Unity scenes, which are not written: places the objects that the level
// scripts are given, named as the scripts test them, with blank placeholder sprites and the clip and
// animation lengths in seconds. Each object stands 2 apart on a line; taps find them by name.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public static class sMath_Scenes
{
    const string clips = "click1:0.3 click2:0.4 dogVoice1:2.4 dogVoice2:3.1 dogVoice3:2.7 dogVoice4:2 dogVoice5:3.3 dogVoice6:2.2 dogVoice7:2.9 " +
        "chiefVoice1:3.6 chiefVoice2:2.8 chiefVoice3:2 chiefVoice4:3.2 chiefVoice5:2.5 chiefVoice6:2.6 chiefVoice7:2.3 chiefVoice8:2.1 chiefVoice9:2.4";
    static int placed;

    public static void Build(string sceneName)
    {
        // Any other name builds nothing and only prints, after the old scene's objects are already
        // cleared, whereas Unity's SceneManager.LoadScene logs an error for a scene not in the
        // build and keeps the current scene.
        if (sceneName == "sMath_Scene1.1.1") Build111();
        else if (sceneName == "sMath_Scene1.1.2") Build112();
        else Debug.Log(sceneName + " is not part of this code");
    }

    static void Build111()
    {
        sMath_level111 level = Common().AddComponent<sMath_level111>();
        level.Hero = Armature("Hero", "stand1:1 talk1:1.5 talk3:1.5").gameObject;
        level.Hero.AddComponent<Animator>().length = 1;
        level.chief = Armature("chief", "chief:1 sigh_sit:1 talk_sit:1 click_sit:1.2").gameObject;
        level.chief.AddComponent<BoxCollider2D>().enabled = false;
        level.Mask = Place("Mask");
        level.Mask.AddComponent<Animator>().length = 1;
        Place("board", level.Mask.transform).AddComponent<Animator>().length = 0.8f;
        level.grass = new[] { Tappable(Armature("grass1", "grass01_click:0.8")), Tappable(Armature("grass2", "grass02_click:0.6")) };
        level.lineNumPos = Place("lineNumPos").AddComponent<SpriteRenderer>();
        level.NumPos = Place("NumPos").AddComponent<SpriteRenderer>();
        level.lineNumSprite = Enumerable.Range(0, 5).Select(i => new Sprite { name = "lineNum" + i }).ToArray();
        level.NumSprite = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Num" + i }).ToArray();
        level.Button_skip = Place("Button_skip");
        level.Button_skip.AddComponent<Button>();
        level.Button_skip.SetActive(false);
        level.clickparticle = Place("clickparticle");
        level.clickparticle.AddComponent<ParticleSystem>();
    }

    static void Build112()
    {
        sMath_level112 level = Common().AddComponent<sMath_level112>();
        Transform background = Place("background").transform;
        level.tree = Tappable(Armature("tree", "tree:2 tree_click:1", background));
        level.grass = Tappable(Armature("grass", "grass:1.5 grass_click:0.7", background));
        level.Hero = Armature("Hero", "stand1:1 talk3:1.5 talk4:1.2 walk:1").gameObject;
        level.Hero.AddComponent<Animator>().length = 1.5f;
        level.OpenDoor = Place("OpenDoor", Place("pyramid").transform);
        level.OpenDoor.AddComponent<BoxCollider2D>();
        level.OpenDoor.AddComponent<Animator>().length = 1;
        level.HandPoint = Place("HandPoint");
        level.HandPoint.SetActive(false);
        level.clickparticle = Place("clickparticle");
        level.clickparticle.AddComponent<ParticleSystem>();
    }

    // The audio manager with every clip, and the object that holds the level script.
    static GameObject Common()
    {
        Place("AudioManager").AddComponent<sMath_AudioManager>().clips =
            Lengths(clips).Select(clip => new AudioClip { name = clip.Key, length = clip.Value }).ToArray();
        return Place("level");
    }

    static GameObject Place(string name, Transform parent = null)
    {
        GameObject placedObject = new GameObject(name);
        placedObject.transform.position = new Vector3(2 * placed++, 0, 0);
        if (parent != null) placedObject.transform.parent = parent;
        return placedObject;
    }

    static UnityArmatureComponent Armature(string name, string lengths, Transform parent = null)
    {
        UnityArmatureComponent armature = Place(name, parent).AddComponent<UnityArmatureComponent>();
        armature.lengths = Lengths(lengths);
        return armature;
    }

    static UnityArmatureComponent Tappable(UnityArmatureComponent armature)
    {
        armature.gameObject.AddComponent<BoxCollider2D>();
        return armature;
    }

    static Dictionary<string, float> Lengths(string list) =>
        list.Split(' ').Select(pair => pair.Split(':')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture));
}
