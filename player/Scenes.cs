// The host's scene files: builds scn_loading and scn_play in code, as the engine would load them,
// and wires the public fields as the editor's inspector would. Art and sound are blank
// placeholders; the boxes are sized so that a run is playable. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>The gameplay plane, which the status line reads before its first run too.</summary>
    public static GameObject plane;

    /// <summary>
    /// Must run before the first LoadScene, which calls the builder stored under the scene's name;
    /// Engine.Reset clears these registrations, so a reset needs a fresh Register.
    /// </summary>
    public static void Register() {
        Engine.RegisterScene("scn_loading", BuildLoading);
        Engine.RegisterScene("scn_play", BuildPlay);
    }

    static void BuildLoading() {
        new GameObject("LoadingControl").AddComponent<LoadingControl>();

        GameObject fadingObj = new GameObject("LoadSceneFading");
        Fading fading = fadingObj.AddComponent<Fading>();
        fading.image = fadingObj.AddComponent<Image>();
        // The image starts clear, matching Fading.alpha's default of 0, which Host.Start waits to
        // see again after scn_play has loaded.
        fading.image.color = new Color(0, 0, 0, 0);
        fadingObj.AddComponent<LoadSceneFading>().fading = fading;
        // Kept through the load of scn_play, so LoadSceneFading.instance is still there when
        // Host.Start reads its fade.
        fadingObj.AddComponent<DontDestroyOnLoad>();

        GameObject audioObj = new GameObject("AudioManager");
        AudioManager audio = audioObj.AddComponent<AudioManager>();
        audio.AS_MUSIC = audioObj.AddComponent<AudioSource>();
        audio.AS_SOUND = audioObj.AddComponent<AudioSource>();
        // The order must follow AudioClipType, since PlayMusic and PlaySoundTime index this array
        // by the enum's value: music at 0, effects at 1.
        audio.listAudioClip = new AudioClip[] { new AudioClip { name = "music" }, new AudioClip { name = "sfx" } };
        // Host.Status reports sound as on only when the button's sprite is named sound_on, so
        // these names carry meaning.
        audio.soundOnSprite = new Sprite { name = "sound_on" };
        audio.soundOffSprite = new Sprite { name = "sound_off" };
        audioObj.AddComponent<DontDestroyOnLoad>();

        GameObject ads = new GameObject("AdsControl");
        ads.AddComponent<AdsControl>();
        ads.AddComponent<DontDestroyOnLoad>();
    }

    static void BuildPlay() {
        GameObject cameraObj = new GameObject("Main Camera");
        // Camera.main finds a camera only on a live object with this tag.
        cameraObj.tag = "MainCamera";
        cameraObj.transform.position = new Vector3(0, 0, -10);
        cameraObj.AddComponent<Camera>();

        PrefapDefine define = new GameObject("PrefapDefine").AddComponent<PrefapDefine>();
        define.hills = Prefabs("hill", 6);
        // Each of the six hill prefabs gets a 0.64 by 0.64 box tagged Obstacles.
        foreach(GameObject hill in define.hills) {
            Box(hill, 0.64f, 0.64f, "Obstacles");
        }
        define.fgLands = Prefabs("fgLand", 3);
        define.fgSeas = Prefabs("fgSea", 1);
        define.houses = Prefabs("house", 2);
        define.grasses = Prefabs("grass", 2);
        define.trees = Prefabs("tree", 2);
        define.islandPrefaps = Prefabs("island", 3);
        for(int i = 0; i < define.islandPrefaps.Length; i++) {
            // Island widths grow with the index: 2, 3 and 4 units for the three prefabs, each 0.64
            // high.
            Box(define.islandPrefaps[i], 2 + i, 0.64f, "Obstacles").AddComponent<Island>();
        }
        // Tagged Star, apart from the Obstacles tag that the hills, islands, missile and sea floor
        // carry.
        define.starPrefap = Box(Prefab("star"), 0.4f, 0.4f, "Star");
        define.starGroupPrefap = Prefab("starGroup");
        define.starGroupPrefap.AddComponent<StarGroup>();
        define.missilePrefap = Box(Prefab("missile"), 0.6f, 0.2f, "Obstacles");
        define.missilePrefap.AddComponent<Rigidbody2D>().gravityScale = 0;
        define.starEffectPrefap = Prefab("starEffect");
        // Each copy of this prefab starts its 0.5 second clock when the copy goes live, then sends
        // Destroy to the copy's behaviours; the copy gets a fresh eventDue because that field is
        // not copied.
        define.explosionPrefap = Animated(Prefab("explosion"), "Destroy", 0.5f);
        // Unlike the others, this splash is a scene object built inactive; each time it is
        // activated, its animator sends Disable 0.3 seconds later.
        define.explosionSplash = Animated(new GameObject("explosionSplash"), "Disable", 0.3f);
        define.explosionSplash.SetActive(false);

        GameObject canvas = new GameObject("Canvas");
        GameControler controler = new GameObject("GameControler").AddComponent<GameControler>();
        // Status reads the cup and star counts from these two texts.
        controler.tStar = Child(canvas, "tStar").AddComponent<Text>();
        controler.tCup = Child(canvas, "tCup").AddComponent<Text>();

        GameObject menuRoom = new GameObject("r_menu");
        MenuControl menu = menuRoom.AddComponent<MenuControl>();
        menu.backgroundPrefap = Prefab("menuBackground");
        GameObject menuPlane = Child(menuRoom, "menuPlane");
        menu.planeAni = menuPlane.AddComponent<Animator>();
        menu.planeRender = menuPlane.AddComponent<SpriteRenderer>();
        // The controller and the menu share one SpriteRenderer for the menu plane.
        controler.menuPlaneRender = menu.planeRender;
        menu.planeStar = Child(menuRoom, "planeStar");
        menu.tPlaneStar = Child(menu.planeStar, "tPlaneStar").AddComponent<Text>();
        // Built hidden; Status treats an active planeStar as a locked skin and shows tPlaneStar's
        // text as the price only then.
        menu.planeStar.SetActive(false);
        GameObject sound = Child(menuRoom, "bSound");
        menu.bSound = sound.AddComponent<Button>();
        // Status reads the name of this image's sprite to report sound on or off.
        menu.bSound.image = sound.AddComponent<Image>();

        GameObject playRoom = new GameObject("r_gameplay");
        GamePlayControl play = playRoom.AddComponent<GamePlayControl>();
        play.floorPrefap = Prefab("floor");
        play.floorPrefap.AddComponent<Floor>();
        play.backgroundPrefap = Prefab("background");
        play.floorSea = Box(Child(playRoom, "floorSea"), 20, 0.4f, "Obstacles");
        play.floorSea.transform.position = new Vector3(0, -4.58f, 0);
        play.missileWarning = Child(playRoom, "missileWarning");
        play.missileWarning.transform.position = new Vector3(8, 0, 0);
        play.missileWarning.SetActive(false);
        // Kept in the static plane field so Status can read its position and angle even while
        // r_gameplay is still inactive.
        plane = Box(Child(playRoom, "plane"), 0.6f, 0.3f, "Player");
        plane.AddComponent<Rigidbody2D>().gravityScale = 0;
        Plane planeControl = plane.AddComponent<Plane>();
        planeControl.trail = Child(plane, "trail");
        planeControl.smoke = Child(plane, "smoke");
        planeControl.smoke.SetActive(false);
        planeControl.ani = plane.AddComponent<Animator>();
        // The gameplay room starts inactive and the menu room active; SetActive here sends no
        // OnDisable, because LoadScene builds with its building flag set and refreshes each new
        // object once afterwards.
        playRoom.SetActive(false);

        // The list holds the menu first and gameplay second; Status prints the current room's
        // name, r_menu or r_gameplay.
        controler.listRooms = new List<GameObject> { menuRoom, playRoom };
    }

    static GameObject Prefab(string name) {
        GameObject go = new GameObject(name);
        // MakePrefab takes the object and its children out of the scene's object list, so they
        // receive no messages and serve only as templates for Instantiate.
        Engine.MakePrefab(go);
        return go;
    }

    static GameObject[] Prefabs(string name, int count) {
        GameObject[] list = new GameObject[count];
        for(int i = 0; i < count; i++) {
            // Names run from name_0 to name_(count-1), for example hill_0 to hill_5.
            list[i] = Prefab(name + "_" + i);
        }
        return list;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject Box(GameObject go, float width, float height, string tag) {
        // Returns the same object, so a call can be chained as in the island and missile lines.
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        go.tag = tag;
        return go;
    }

    /// <summary>An animator whose clip ends by calling clipEndEvent on OnEndAnimation.</summary>
    static GameObject Animated(GameObject go, string clipEndEvent, float clipLength) {
        Animator ani = go.AddComponent<Animator>();
        ani.clipEndEvent = clipEndEvent;
        ani.clipLength = clipLength;
        // The end message goes to every behaviour on the object, which here includes
        // OnEndAnimation.
        go.AddComponent<OnEndAnimation>();
        return go;
    }
}
