// Stand-in for Unity's UI components (Text, Image, Button) and scene loading: not Unity. They hold
// what the game's scripts set; nothing is drawn.
namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour {
        public Image image;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Builds the scene from the builder that the host registered under that name.</summary>
        public static void LoadScene(string sceneName) {
            Engine.LoadScene(sceneName);
        }
    }
}
