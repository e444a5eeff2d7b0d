using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state, the session and the input are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test from a quit, with new saved data, a 1920 x 1080 display and no input held.
/// </summary>
public static class Host
{
    static Host()
    {
        Scenes.Register();
    }

    public static void Start(string scene, int displayWidth = 1920, int displayHeight = 1080)
    {
        EngineHost.Quit();
        Game.Persistence.saveData = new SaveData();
        Game.Input.SetAxis("Horizontal", 0);
        Game.Input.SetAxis("Vertical", 0);
        Screen.fullScreen = false;
        Screen.resolutions = new[] { new Resolution { width = displayWidth, height = displayHeight } };
        SceneManager.LoadScene(scene);
        Run(2);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Frame();
    }

    public static void Press(string action)
    {
        Game.Input.Press(action);
        Run(30);
    }

    public static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    public static Transform Player
    {
        get { return Game.Session.playerAvatar.transform; }
    }

    /// <summary>
    /// A world object under the scene's World, set up before it wakes.
    /// </summary>
    public static WorldObject WorldObject(string name, Vector3 position, System.Action<WorldObject> setup = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        gameObject.transform.parent = Game.Session.World.current.transform;
        gameObject.transform.position = position;
        gameObject.AddComponent<SpriteRenderer>();
        WorldObject worldObject = gameObject.AddComponent<WorldObject>();
        if (setup != null)
            setup(worldObject);
        gameObject.SetActive(true);
        return worldObject;
    }
}
