/*
 * Loads the save data, starts the fade to the play scene and applies the saved music and sound
 * settings. On Android, Escape sends the app to the background through the current Java activity;
 * on other platforms it quits.
 */
using UnityEngine;

public class LoadingControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        GameManager.LoadData();
        LoadSceneFading.LoadScene("scn_play");

        AudioManager.instance.SetMusicStatus(GameManager.dataSave.isMusicOn);
        AudioManager.instance.SetSoundStatus(GameManager.dataSave.isSoundOn);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (Application.platform == RuntimePlatform.Android) {
                AndroidJavaObject activity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                    GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
            }
            else
                Application.Quit();
        }

    }
}
