// Stand-in for UnityEngine.SceneManagement: the game only names the namespace; scenes load through Application.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
