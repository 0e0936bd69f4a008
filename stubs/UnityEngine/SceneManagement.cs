// Stand-in for the Unity engine: the SceneManagement namespace, which the game imports but does not use.
namespace UnityEngine.SceneManagement
{
    public sealed class SceneManager
    {
    }
}
