// Stand-in for the Unity engine's UI and scene loading, as the game's scripts use them.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : EventSystems.UIBehaviour
    {
        public string text;
    }

    public class RawImage : EventSystems.UIBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();

        public static void LoadScene(int sceneBuildIndex) => Engine.reload = true;
    }
}
