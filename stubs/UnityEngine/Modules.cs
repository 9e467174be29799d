// The stand-in for the Unity engine (see UnityEngine.cs): its UI, scene and text parts.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not files here: the host builds them.
        public static void LoadScene(string sceneName)
        {
            // Immediate here; Unity loads next frame.
            System.Array.ForEach(Engine.objects.ToArray(), Object.Destroy);
            Engine.buildScene(sceneName);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
