/*
 * Drives the game through Host as a player would and checks objects, saves and status replies.
 * Start resets the static Engine, points PlayerPrefs at this instance's temporary file, seeds
 * Random with 7 so random choices repeat, and starts Host; calling it again mid-test relaunches
 * over the same save. Do sends a text command and parses the reply, while RunUntil and Fly step
 * Engine frame by frame. The static Engine and singletons are why parallel test runs are switched
 * off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the player does, with a save file of its own, presses what a user
/// would press and checks what the scene's objects show.
/// </summary>
public class GameTests : IDisposable {
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own save file through a
    /// fresh Guid.
    /// </summary>
    string prefs = Path.Combine(Path.GetTempPath(), "plane-game-test-" + Guid.NewGuid() + ".json");

    public GameTests() {
        Start();
    }

    public void Dispose() {
        File.Delete(prefs);
    }

    /// <summary>
    /// The path is set before Host.Start so the game loads and saves this test's file; a second
    /// call keeps the same path, so the relaunch sees the earlier save.
    /// </summary>
    void Start() {
        Engine.Reset();
        PlayerPrefs.path = prefs;
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    /// <summary>
    /// A reply such as room=r_menu stars=70 gives room → r_menu and stars → 70; a repeated key
    /// keeps its last value.
    /// </summary>
    static Dictionary<string, string> Do(string command) {
        Dictionary<string, string> status = new Dictionary<string, string>();
        foreach(string pair in Host.Do(command).Split(' ')) {
            string[] parts = pair.Split('=');
            status[parts[0]] = parts[1];
        }
        return status;
    }

    /// <summary>
    /// Nulling PlayerPrefs.values before GetString makes the check read the stored save under
    /// OCSCHOS, not what the running game holds in memory.
    /// </summary>
    static DataSaveModule Saved() {
        PlayerPrefs.values = null;
        return JsonUtility.FromJson<DataSaveModule>(PlayerPrefs.GetString("OCSCHOS"));
    }

    static Transform Plane {
        get { return Scenes.plane.transform; }
    }

    static Transform CameraAt {
        get { return Camera.main.transform; }
    }

    static List<GameObject> Named(string name) {
        return Engine.objects.FindAll(o => o.name == name);
    }

    /// <summary>
    /// Checks before every frame and once more after the loop, returning false on timeout; with a
    /// frameTime of 0.25, seconds = 3 gives 12 frames.
    /// </summary>
    static bool RunUntil(Func<bool> condition, float seconds) {
        for(int i = 0; i < seconds / Engine.frameTime; i++) {
            if(condition()) {
                return true;
            }
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>Presses Play and runs until the gameplay room is on.</summary>
    static void Play() {
        Do("play");
        Assert.True(RunUntil(() => GameControler.currentRoom.name == "r_gameplay", 3));
    }

    /// <summary>Holds the button as a player would to keep the plane level near y = 5.6, above
    /// the islands and missiles and below the sky line.</summary>
    static void Fly(float seconds) {
        for(int i = 0; i < seconds / Engine.frameTime && !global::Plane.instance.isGameover; i++) {
            // global:: names the game's Plane type, which this class's Plane property hides.
            float angle = global::Plane.instance.rig.rotation;
            // Holds below y = 5.6 while the nose is under 60 degrees (below y = 4) or 5 degrees
            // (from 4 up), and always below -10: at y = 3 and 50 degrees it holds, at y = 5 and 10
            // degrees it lets go.
            Engine.Frame((Plane.position.y < 5.6f && angle < (Plane.position.y < 4 ? 60 : 5)) || angle < -10);
        }
    }

    [Fact]
    public void Save_FirstStartCreatesIt_LaterStartLoadsItIntoTheMenu() {
        DataSaveModule saved = Saved();
        Assert.Equal(11, saved.listPlane.Count);
        Assert.True(saved.listPlane[0]);
        Assert.DoesNotContain(true, saved.listPlane.GetRange(1, 10));
        // The fade into scn_play ran on the kept loading objects.
        Assert.Equal("scn_play", Engine.sceneName);
        Assert.Equal(0, LoadSceneFading.instance.fading.alpha);
        Assert.True(AudioManager.instance.AS_MUSIC.isPlaying);
        Assert.True(AudioManager.instance.gameObject.live);

        GameControler.instance.starCount = 70;
        GameControler.instance.cup = 12;
        GameManager.SaveData();
        // Relaunch over the same file: the new menu must show the 70 stars and cup 12.
        Start();
        Dictionary<string, string> status = Do("wait 0");
        Assert.Equal("r_menu", status["room"]);
        Assert.Equal("70", status["stars"]);
        Assert.Equal("12", status["cup"]);
    }

    [Fact]
    public void Menu_BackgroundScrollsAndWraps() {
        List<GameObject> backgrounds = Named("menuBackground(Clone)");
        Assert.Equal(3, backgrounds.Count);
        float x = backgrounds[0].transform.position.x;
        Do("wait 1");
        // The first background moves 2 units a second, checked to one decimal; by five seconds it
        // has wrapped past the third.
        Assert.Equal(x - 2, backgrounds[0].transform.position.x, 1);
        Do("wait 4");
        Assert.True(backgrounds[0].transform.position.x > backgrounds[2].transform.position.x);
    }

    [Fact]
    public void Skins_StayWithinOneToFive_LockedShowBlackWithPrice() {
        // From skin 1, five presses reach 5 and a sixth must stay there; five backs must stop at
        // 1.
        for(int i = 0; i < 5; i++) {
            Do("next");
        }
        Dictionary<string, string> status = Do("next");
        Assert.Equal("5", status["skin"]);
        Assert.Equal("yes", status["locked"]);
        Assert.Equal("500", status["price"]);
        Assert.Equal(0, GameControler.instance.menuPlaneRender.color.r);
        for(int i = 0; i < 5; i++) {
            status = Do("back");
        }
        Assert.Equal("1", status["skin"]);
        Assert.Equal("no", status["locked"]);
        Assert.Equal(1, GameControler.instance.menuPlaneRender.color.r);
    }

    [Fact]
    public void Unlock_TakesThePrice_AndTooFewStarsChangeNothing() {
        GameControler.instance.starCount = 250;
        Do("next");
        // Skin 2 costs 200: 250 stars less the price leaves 50, and both the unlock and the
        // balance are saved at once.
        Dictionary<string, string> status = Do("unlock");
        Assert.Equal("50", status["stars"]);
        Assert.Equal("no", status["locked"]);
        Assert.True(Saved().listPlane[1]);
        Assert.Equal(50, Saved().star);

        Do("next");
        // With 50 stars skin 3 stays locked, and neither the stars nor the save change.
        status = Do("unlock");
        Assert.Equal("50", status["stars"]);
        Assert.Equal("yes", status["locked"]);
        Assert.False(Saved().listPlane[2]);
    }

    [Fact]
    public void Sound_ButtonFlipsStateAndSpriteAndSavesIt() {
        // A fresh save starts with sound off; one press unmutes both sources and saves it.
        Assert.Equal("off", Do("wait 0")["sound"]);
        Assert.Equal("on", Do("sound")["sound"]);
        Assert.False(AudioManager.instance.AS_SOUND.mute);
        Assert.False(AudioManager.instance.AS_MUSIC.mute);
        Assert.True(Saved().isSoundOn && Saved().isMusicOn);
        Start();
        Assert.Equal("on", Do("wait 0")["sound"]);
        Assert.Equal("off", Do("sound")["sound"]);
        Assert.True(AudioManager.instance.AS_MUSIC.mute);
        Assert.False(Saved().isSoundOn);
    }

    [Fact]
    public void Play_LockedSkinFallsBack_RoomFadesIn_SecondRequestIgnored() {
        Do("next");
        Assert.Equal("1", Do("play")["skin"]);
        Assert.True(AudioManager.instance.AS_SOUND.isPlaying);
        // The fade stays clear for at least 0.46 seconds after the press and has begun by 0.56.
        Do("wait 0.46");
        Assert.Equal(0, LoadSceneFading.instance.fading.alpha);
        Do("wait 0.1");
        Assert.True(LoadSceneFading.instance.fading.alpha > 0);
        // A second room request during the fade is ignored.
        LoadSceneFading.LoadRoom("r_menu");
        Assert.Equal("r_gameplay", Do("wait 0.5")["room"]);
        Assert.False(AudioManager.instance.AS_SOUND.isPlaying);
        Assert.Equal("r_gameplay", Do("wait 1")["room"]);
        Assert.Equal(PlaneSkin.SKIN_1, global::Plane.instance.skin);
    }

    [Fact]
    public void Flight_HalfSpeedFirst_ThenNoseDropsUnlessHeld_CameraFollows_CupIsDistance() {
        Play();
        float x = Plane.position.x;
        Dictionary<string, string> status = Do("hold 0.5");
        // Half a second of holding adds 0.75 to x, which is 1.5 units a second, with the nose
        // level and the camera still at 0.
        Assert.Equal(x + 0.75f, Plane.position.x, 1);
        Assert.Equal("0.00", status["angle"]);
        Assert.Equal(0, CameraAt.position.x);

        RunUntil(() => Plane.position.x > -2, 3);
        // Past x = -2, one second of holding lifts the nose to 70 degrees; 1.5 seconds released
        // drops it to -80.
        Assert.Equal("70.00", Do("hold 1")["angle"]);
        float cameraX = CameraAt.position.x;
        Assert.True(cameraX > 0);
        Assert.Equal("-80.00", Do("wait 1.5")["angle"]);
        Assert.True(CameraAt.position.x > cameraX);
        Assert.True(Plane.position.x > 1);
        Assert.Equal(Mathf.RoundToInt(Plane.position.x).ToString(), GameControler.instance.tCup.text);
    }

    [Fact]
    public void World_FloorsChainAndRoll_IslandsSpawnAheadAndReturnToPool() {
        Play();
        GamePlayControl play = GamePlayControl.instance;
        Fly(14);
        Assert.False(global::Plane.instance.isGameover);
        List<Floor> floors = new List<Floor>(play.listFloors);
        floors.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        for(int i = 1; i < floors.Count; i++) {
            // Sorted by x, each center sits half of both widths past the previous one: widths 10
            // and 6 put it 8 further on.
            Assert.Equal(floors[i - 1].transform.position.x + (floors[i - 1].floorWidth + floors[i].floorWidth) / 2, floors[i].transform.position.x, 3);
        }
        Assert.True(floors[0].transform.position.x + floors[0].floorWidth / 2 > CameraAt.position.x - 8);

        Assert.NotEmpty(play.listIslandActive);
        Assert.NotEmpty(play.listIsland);
        foreach(Island island in play.listIslandActive) {
            // Active islands stay from 9.5 behind to 12.5 ahead of the camera, with at least one
            // more than 6 ahead.
            Assert.InRange(island.transform.position.x, CameraAt.position.x - 9.5f, CameraAt.position.x + 12.5f);
        }
        Assert.Contains(play.listIslandActive, island => island.transform.position.x > CameraAt.position.x + 6);
        Assert.NotEmpty(play.listIslandComponentActived);
        foreach(GameObject decoration in play.listIslandComponentActived) {
            Assert.True(decoration.activeInHierarchy);
            Assert.Contains(decoration.transform.parent.GetComponent<Island>(), play.listIslandActive);
        }
        foreach(Island island in play.listIsland) {
            Assert.False(island.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Missiles_WarnAfterEightSeconds_FlyLeft_StopWhenRunIsOver() {
        Play();
        GameObject warning = GamePlayControl.instance.missileWarning;
        // The warning shows between 7.9 and 8.1 seconds of flight and is gone a second later.
        Fly(7.9f);
        Assert.False(warning.activeSelf);
        Fly(0.2f);
        Assert.True(warning.activeSelf);
        Fly(1);
        Assert.False(warning.activeSelf);
        GameObject missile = Named("missile(Clone)")[0];
        float x = missile.transform.position.x;
        Engine.Frame();
        Assert.Equal(x - 0.1f, missile.transform.position.x, 3);

        // A missile on the plane ends the run within one frame; twelve seconds later no missile or
        // warning remains.
        missile.transform.position = Plane.position;
        Engine.Frame();
        Assert.True(global::Plane.instance.isGameover);
        Do("wait 12");
        Assert.False(warning.activeSelf);
        Assert.Empty(Named("missile(Clone)"));
    }

    [Fact]
    public void Stars_PickupCountsAndHides_RowReturnsToPoolWithIsland() {
        Play();
        GamePlayControl play = GamePlayControl.instance;
        RunUntil(() => Plane.position.x > -2, 3);
        // A one-star row 0.8 ahead is picked up within 0.3 seconds: the counter shows 1 and the
        // star hides.
        StarGroup group = play.CreateStarGroup(Plane.position + new Vector3(0.8f, 0, 0), 1);
        GameObject star = play.listStarActived[0];
        Do("wait 0.3");
        Assert.Equal("1", GameControler.instance.tStar.text);
        Assert.False(star.activeSelf);
        play.RemoveStarGroup(group);

        Fly(12);
        Assert.NotEmpty(play.listStarActived);
        // Pooled and active stars must total 40 in flight; after the menu returns, all 40 are
        // pooled and hidden.
        Assert.Equal(40, play.listStar.Count + play.listStarActived.Count);
        Do("wait 6");
        Assert.Equal("r_menu", GameControler.currentRoom.name);
        Assert.Empty(play.listStarActived);
        Assert.Equal(40, play.listStar.Count);
        Assert.DoesNotContain(play.listStar, s => s.activeSelf);
    }

    [Fact]
    public void Death_ObstacleOrSkyLineEndsRun_SaveThenMenu_GameplayReset_BestCupKept() {
        Play();
        Fly(4);
        float y = 0;
        // Holding every frame, for at most 200 frames, climbs until the run ends; a last height
        // above 6 means the sky line ended it.
        for(int i = 0; i < 200 && !global::Plane.instance.isGameover; i++) {
            y = Plane.position.y;
            Engine.Frame(true);
        }
        Assert.True(y > 6);
        Dictionary<string, string> status = Do("wait 0");
        Assert.Equal("yes", status["gameover"]);
        int cup = int.Parse(status["cup"]);
        Assert.True(cup > 0);
        // The cup is saved not at death but within the next second, and the menu, with camera and
        // islands reset, is back by 2.1 seconds.
        Assert.Equal(0, Saved().cup);
        Do("wait 1");
        Assert.Equal(cup, Saved().cup);
        status = Do("wait 1.1");
        Assert.Equal("r_menu", status["room"]);
        Assert.Equal(cup.ToString(), status["cup"]);
        Assert.Equal(0, CameraAt.position.x);
        Assert.Equal("0", status["islands"]);
        Assert.True(global::Plane.instance.trail.activeSelf);
        Assert.False(global::Plane.instance.smoke.activeSelf);

        // A shorter run into the floor keeps the best cup.
        Play();
        // With no holding the plane falls into the floor within 6 seconds; this shorter run must
        // keep the best cup.
        Assert.Equal("no", Do("wait 0")["gameover"]);
        status = Do("wait 6");
        Assert.Equal("yes", status["gameover"]);
        Assert.True(Plane.position.y < -3);
        Do("wait 3");
        Assert.Equal(cup.ToString(), Do("wait 0")["cup"]);
        Assert.Equal(cup, Saved().cup);
    }

    [Fact]
    public void Escape_QuitsTheGame() {
        Do("esc");
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void AnimationEvents_ExplosionRemovesItself_SplashHidesItself() {
        Play();
        // With no input the run ends within 8 seconds; 0.6 seconds later the splash and the
        // explosion must be gone.
        Assert.True(RunUntil(() => global::Plane.instance.isGameover, 8));
        Assert.True(PrefapDefine.instance.explosionSplash.activeSelf);
        Assert.Single(Named("explosion(Clone)"));
        Do("wait 0.6");
        Assert.False(PrefapDefine.instance.explosionSplash.activeSelf);
        Assert.Empty(Named("explosion(Clone)"));
    }
}
