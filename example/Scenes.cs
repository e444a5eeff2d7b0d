/*
 * Builds the example's scenes in code and registers each under its name with EngineHost. Every
 * scene first builds a session root that carries GameSessionHook and the objects it hands to the
 * session: camera, input, event system, prefab and sound libraries, a gameplay canvas and the
 * player definition. The title scene adds a TitleCanvas whose select leads to Meadow, and Meadow
 * and Cave each add a World with one trigger waypoint. A waypoint's name in one scene is the
 * arrival target in the other, so leaving Meadow through "ToCave" lands the player on Cave's
 * "ToMeadow", and back again.
 */
using BriroVia;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The example's three scenes: the title, and two gameplay scenes joined by two waypoints. Each
/// builds its session root first. Art is blank; clips are silent and last a second.
/// </summary>
public static class Scenes
{
    public const string Title = "Title";
    public const string Meadow = "Meadow";
    public const string Cave = "Cave";

    public static void Register()
    {
        EngineHost.RegisterScene(Title, () =>
        {
            SessionRoot(true);
            // The title canvas has no parent, so it sits at the scene root; its select button
            // loads Meadow.
            Canvas<TitleCanvas>(null, "TitleCanvas").sceneName = Meadow;
        });
        // Meadow's exit lies north at y 3 and leads to Cave's "ToMeadow"; Cave mirrors it to the
        // south at y -3.
        EngineHost.RegisterScene(Meadow, () => WorldScene(WorldDirection.NORTH, new Vector3(0, 3, 0), "ToCave", Cave, "ToMeadow"));
        EngineHost.RegisterScene(Cave, () => WorldScene(WorldDirection.SOUTH, new Vector3(0, -3, 0), "ToMeadow", Meadow, "ToCave"));
    }

    static void WorldScene(WorldDirection direction, Vector3 position, string name, string destination, string target)
    {
        SessionRoot(false);
        GameObject world = new GameObject("World");
        // No worldInfoDefinition is set here, so WorldManager.current falls back to the prefab
        // library's default.
        world.AddComponent<World>();
        GameObject waypointObject = Child(world, name);
        waypointObject.transform.position = position;
        // A thin 1 by 0.2 strip; it is made a trigger next, so the player enters it instead of
        // colliding with it.
        waypointObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.2f);
        waypointObject.GetComponent<BoxCollider2D>().isTrigger = true;
        Waypoint waypoint = waypointObject.AddComponent<Waypoint>();
        waypoint.direction = direction;
        waypoint.destinationSceneName = destination;
        waypoint.destinationTargetName = target;
        waypoint.sfxTravel = new AudioClipVolPit { clip = Clip("travel") };
    }

    static void SessionRoot(bool title)
    {
        GameObject root = new GameObject("Session");
        GameSessionHook hook = root.AddComponent<GameSessionHook>();
        // True only for the title, so GameSession.Init skips the gameplay managers there.
        hook.isTitleScene = title;

        GameObject camera = Child(root, "Camera");
        camera.transform.position = new Vector3(0, -6, -6);
        camera.AddComponent<Camera>();
        hook.gameCamera = camera.AddComponent<GameCamera>();
        hook.inputManager = Child(root, "Input").AddComponent<InputManager>();
        hook.eventSystem = Child(root, "EventSystem").AddComponent<EventSystem>();
        hook.prefabLibrary = Child(root, "Prefabs").AddComponent<GamePrefabLibrary>();
        hook.prefabLibrary.defaultWorldInfoDefinition = new WorldInfoDefinition();
        hook.soundLibrary = Child(root, "Sounds").AddComponent<GameSoundLibrary>();
        hook.gameCanvas = Canvas<GameCanvas>(root, "GameCanvas");
        // Leaving through the options panel loads the title. In the title scene this canvas never
        // opens the panel, because it is not a TitleCanvas and gameplay is not inited.
        hook.gameCanvas.sceneName = Title;

        // The player prefab sleeps under an inactive holder until GameplayStart copies it.
        GameObject holder = Child(root, "PrefabHolder");
        holder.SetActive(false);
        GameObject player = Child(holder, "Player");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // GameSession.GameplayStart clones characterPrefab for the player; a movementSpeed of 3
        // moves it 3 units a second at full axis.
        hook.playerCharacterDefinition = new CharacterDefinition
        {
            characterName = "Player",
            characterPrefab = player.AddComponent<Character>(),
            movementSpeed = 3f
        };
    }

    static T Canvas<T>(GameObject parent, string name) where T : GameCanvas
    {
        GameObject canvasObject = UiChild(parent, name);
        T canvas = canvasObject.AddComponent<T>();
        canvas.statusContainer = UiChild(canvasObject, "Status").AddComponent<StatusContainer>();
        canvas.statusContainer.selectLabel = UiChild(canvas.statusContainer.gameObject, "Select").AddComponent<Text>();
        canvas.statusContainer.altLabel = UiChild(canvas.statusContainer.gameObject, "Alt").AddComponent<Text>();
        canvas.statusContainer.cancelLabel = UiChild(canvas.statusContainer.gameObject, "Cancel").AddComponent<Text>();
        canvas.statusContainer.startLabel = UiChild(canvas.statusContainer.gameObject, "Start").AddComponent<Text>();

        GameObject panel = UiChild(canvasObject, "Options");
        UiOptionsContainer options = panel.AddComponent<UiOptionsContainer>();
        canvas.optionsContainer = options;
        options.canvasGroup = panel.AddComponent<CanvasGroup>();
        options.overlay = UiChild(panel, "Overlay").AddComponent<Image>();
        options.paperCanvasGroup = UiChild(panel, "Paper").AddComponent<CanvasGroup>();
        options.arrowLeft = UiChild(panel, "ArrowLeft").AddComponent<Image>();
        options.arrowRight = UiChild(panel, "ArrowRight").AddComponent<Image>();
        options.arrowLeftSelectedSprite = new Sprite();
        options.arrowRightSelectedSprite = new Sprite();
        options.sfxOptionsOpen = new AudioClipVol { clip = Clip("open") };
        options.sfxOptionsClose = new AudioClipVol { clip = Clip("close") };
        options.sfxMoveOption = new AudioClipVol { clip = Clip("move") };
        options.sfxChangeOption = new AudioClipVol { clip = Clip("change") };
        // One row per UiOptionType value: index i is cast to the type, so rows 0 to 3 are MUSIC,
        // SOUND, RESOLUTION and FULLSCREEN.
        options.options = new UiOption[4];
        for (int i = 0; i < options.options.Length; i++)
        {
            GameObject row = UiChild(options.paperCanvasGroup.gameObject, ((UiOptionType)i).ToString());
            UiOption option = row.AddComponent<UiOption>();
            option.container = options;
            option.optionType = (UiOptionType)i;
            option.image = row.AddComponent<Image>();
            // Rows stack 40 units apart going down, so row 2 sits at y -80.
            option.image.rectTransform.anchoredPosition = new Vector2(0, -40 * i);
            option.button = row.AddComponent<Button>();
            option.label = UiChild(row, "Label").AddComponent<Text>();
            options.options[i] = option;
        }
        return canvas;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject UiChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at the scene root.
        child.transform.parent = parent == null ? null : parent.transform;
        return child;
    }

    static AudioClip Clip(string name)
    {
        // 44100 samples on one channel at 44100 Hz make one second; the clip is not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
