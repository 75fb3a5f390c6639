// Stand-in for the rest of the Unity engine that the game's scripts call (time, input, platform,
// preferences, JSON, log, camera, animator, renderers, audio, coroutine waits): not Unity. Art and
// sound are plain holders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class Time {
        public static float time {
            // Derived from the frame count at 0.02 s a frame; deltaTime and unscaledDeltaTime
            // below are that same fixed step with no time scale, unlike Unity's measured frame
            // times.
            get { return Engine.frame * Engine.frameTime; }
        }

        public static float deltaTime {
            get { return Engine.frameTime; }
        }

        public static float fixedDeltaTime {
            get { return Engine.frameTime; }
        }

        public static float smoothDeltaTime {
            get { return Engine.frameTime; }
        }

        public static float unscaledDeltaTime {
            get { return Engine.frameTime; }
        }
    }

    public enum KeyCode {
        Escape
    }

    public static class Input {
        public static bool GetMouseButton(int button) {
            return button == 0 && Engine.mouseHeld;
        }

        public static bool GetKeyUp(KeyCode key) {
            return key == KeyCode.Escape && Engine.escapeUp;
        }
    }

    public enum RuntimePlatform {
        LinuxPlayer,
        Android
    }

    public static class Application {
        public static RuntimePlatform platform {
            // Always LinuxPlayer; Unity reports the platform that is actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void Quit() {
            Engine.hasQuit = true;
        }
    }

    /// <summary>There is no Java here: each call is only logged.</summary>
    public class AndroidJavaObject {
        public T GetStatic<T>(string fieldName) {
            Debug.Log("Android: get " + fieldName);
            return default(T);
        }

        public T Call<T>(string methodName, params object[] args) {
            Debug.Log("Android: call " + methodName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) {
        }
    }

    /// <summary>Keeps its strings in a JSON file, so a later start finds what an earlier one saved.</summary>
    public static class PlayerPrefs {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".plane-game", "prefs.json");
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values {
            get {
                if(values == null) {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key) {
            return Values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value) {
            Values[key] = value;
        }

        /// <summary>
        /// Unlike Unity, which also writes preferences when the application quits, values set here
        /// reach the file only through Save.
        /// </summary>
        public static void Save() {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Public fields only, as Unity writes them; unknown names are skipped.</summary>
    public static class JsonUtility {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) {
            // System.Text.Json also writes public properties, which Unity's JsonUtility leaves
            // out.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class Camera : Behaviour {
        /// <summary>The stand-in's screen width.</summary>
        public int pixelWidth = 1080;

        public static Camera main {
            get {
                foreach(GameObject go in Engine.objects) {
                    Camera camera = go.GetComponent<Camera>();
                    if(go.live && go.tag == "MainCamera" && camera != null && camera.enabled) {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Keeps its parameters. It may carry one clip-end event: clipLength seconds after its object
    /// is enabled, the method clipEndEvent is called on the object's behaviours.
    /// </summary>
    public class Animator : Behaviour {
        public string clipEndEvent;
        public float clipLength;
        [NonSerialized] internal float eventDue = -1;
        [NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();

        internal override void Activated() {
            if(clipEndEvent != null) {
                eventDue = Time.time + clipLength;
            }
        }

        public void SetInteger(string name, int value) {
            parameters[name] = value;
        }

        public int GetInteger(string name) {
            return parameters.TryGetValue(name, out float value) ? (int)value : 0;
        }

        public void SetFloat(string name, float value) {
            parameters[name] = value;
        }
    }

    public class SpriteRenderer : Component {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float time;
        public bool loop, mute;
        [NonSerialized] bool playing;

        public bool isPlaying {
            get { return playing; }
        }

        public void Play() {
            // isPlaying stays true until Stop and time does not advance; in Unity a clip that does
            // not loop stops by itself at its end.
            playing = true;
        }

        public void Stop() {
            playing = false;
        }
    }

    /// <summary>A coroutine step that resumes after some seconds.</summary>
    public class YieldInstruction {
        internal float seconds;
    }

    public class WaitForSeconds : YieldInstruction {
        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction {
        public WaitForSecondsRealtime(float seconds) {
            this.seconds = seconds;
        }
    }

    public class HideInInspector : Attribute {
    }
}
