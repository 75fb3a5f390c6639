/*
 * Fades the screen out, switches a scene or room, then fades back in, all through the static
 * instance set in Awake. Each static entry point ignores calls while its own coroutine is still
 * stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneFading : MonoBehaviour
{

    public static LoadSceneFading instance;
    public Fading fading;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public static void LoadScene(string sceneName)
    {
        if (instance.loadSceneCoroutine == null)
        {
            instance.loadSceneCoroutine = instance.LoadSceneCoroutine(sceneName);
            instance.StartCoroutine(instance.loadSceneCoroutine);
        }
    }

    public static void LoadRoom(string roomName)
    {
        if (instance.loadRoomCoroutine == null)
        {
            instance.loadRoomCoroutine = instance.LoadRoomCoroutine(roomName);
            instance.StartCoroutine(instance.loadRoomCoroutine);
        }
    }

    IEnumerator loadRoomCoroutine;
    IEnumerator LoadRoomCoroutine(string roomName)
    {
        fading.alpha = 0;
        // BeginFade's return value becomes a realtime wait, so the fade completes even while
        // timeScale is zero.
        yield return new WaitForSecondsRealtime(fading.BeginFade(1));
        GameControler.LoadRoom(roomName);
        // Waiting one frame lets the new room appear before fading in; clearing the field
        // afterwards lets the next request start.
        yield return null;
        fading.alpha = 1;
        fading.BeginFade(-1);
        loadRoomCoroutine = null;
    }
    IEnumerator loadSceneCoroutine;
    IEnumerator LoadSceneCoroutine(string sceneName)
    {
        fading.alpha = 0;
        // Same sequence as rooms, but the switch is a full scene load.
        yield return new WaitForSecondsRealtime(fading.BeginFade(1));
        SceneManager.LoadScene(sceneName);
        yield return null;
        fading.alpha = 1;
        fading.BeginFade(-1);
        loadSceneCoroutine = null;
    }
}
