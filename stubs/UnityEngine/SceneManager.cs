// Stand-in for the Unity engine, not its code: the scene manager.
namespace UnityEngine.SceneManagement;

public record struct Scene(int buildIndex);

public static class SceneManager
{
    // Takes place at the end of the frame.
    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.pendingScene = sceneBuildIndex;
    }

    public static Scene GetActiveScene()
    {
        return new Scene(Engine.activeScene);
    }
}
