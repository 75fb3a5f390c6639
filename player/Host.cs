// The host's input and screen: starts the game as the engine's player would, takes the typed
// commands and reads the status line off the scene's objects. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {
    public const string commands = "commands: wait S, hold S, play, next, back, unlock, sound, esc";

    static Dictionary<string, Action<MenuControl>> buttons = new Dictionary<string, Action<MenuControl>> {
        { "play", menu => menu.PlayClick() },
        { "next", menu => menu.NextSkin() },
        { "back", menu => menu.BackSkin() },
        { "unlock", menu => menu.UnlockPlane() },
        { "sound", menu => menu.ChangeSoundStatus() }
    };

    /// <summary>Loads scn_loading and runs until scn_play has faded in.</summary>
    public static void Start() {
        Scenes.Register();
        SceneManager.LoadScene("scn_loading");
        for(int i = 0; i < 1000 && !(Engine.sceneName == "scn_play" && LoadSceneFading.instance.fading.alpha <= 0); i++) {
            Engine.Frame();
        }
    }

    /// <summary>Runs one command and returns the status line, or the list of commands.</summary>
    public static string Do(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float seconds;
        if((command == "wait" || command == "hold") && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
            Engine.Run(seconds, command == "hold");
        }
        else if(command == "esc" && words.Length == 1) {
            Engine.Frame(false, true);
        }
        else if(buttons.ContainsKey(command) && words.Length == 1) {
            // A menu button can only be pressed while the menu is on screen.
            if(MenuControl.instance.gameObject.activeInHierarchy) {
                buttons[command](MenuControl.instance);
            }
            Engine.Frame();
        }
        else {
            return commands;
        }
        return Status();
    }

    public static string Status() {
        MenuControl menu = MenuControl.instance;
        GameControler game = GameControler.instance;
        Transform plane = Scenes.plane.transform;
        bool locked = menu.planeStar.activeSelf;
        return "room=" + GameControler.currentRoom.name
            + " cup=" + game.tCup.text
            + " stars=" + game.tStar.text
            + " skin=" + menu.planeAni.GetInteger("SkinId")
            + " locked=" + YesNo(locked)
            + " price=" + (locked ? menu.tPlaneStar.text : "-")
            + " sound=" + (menu.bSound.image.sprite.name == "sound_on" ? "on" : "off")
            + " x=" + Number(plane.position.x)
            + " y=" + Number(plane.position.y)
            + " angle=" + Number(plane.GetComponent<Rigidbody2D>().rotation)
            + " islands=" + (GamePlayControl.instance == null ? 0 : GamePlayControl.instance.listIslandActive.Count)
            + " gameover=" + YesNo(Plane.instance != null && Plane.instance.isGameover);
    }

    static string Number(float value) {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string YesNo(bool value) {
        return value ? "yes" : "no";
    }
}
