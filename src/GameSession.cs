using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The running game's state and managers. The persistent GameSessionHook inits it and drives its
/// Update; gameplay scenes add the gameplay managers and spawn the player.
/// </summary>
public class GameSession {
	public bool inited;
	public bool gameplayInited;
	public bool paused;

	public GameCamera gameCamera;
	public EventSystem eventSystem;
	public GameCanvas gameCanvas;
	public GamePrefabLibrary prefabLibrary;
	public TitleCanvas titleCanvas;
	public PlayerAvatar playerAvatar;

	public AudioManager Audio { get; private set; }
	public LogicManager Logic { get; private set; }
	public PlayerManager Player { get; private set; }
	public WorldManager World { get; private set; }

	private GameSessionHook _hook;
	private float _initTime;

	public void Init(GameSessionHook hook) {
		inited = true;
		_hook = hook;
		_initTime = Time.time;
		gameCamera = hook.gameCamera;
		eventSystem = hook.eventSystem;
		gameCanvas = hook.gameCanvas;
		prefabLibrary = hook.prefabLibrary;

		InitManagers(true, !hook.isTitleScene);
	}

	public void InitManagers(bool core, bool gameplay) {
		if (core) {
			Audio = new AudioManager(_hook.gameObject);
			Logic = new LogicManager();
		}

		if (gameplay) {
			Player = new PlayerManager();
			World = new WorldManager();
			gameplayInited = true;
		}
	}

	/// <summary>
	/// The owner's start: gameplay starts here only when the game began in a gameplay scene.
	/// </summary>
	public void Start() {
		if (gameplayInited) {
			GameplayStart();
		}
	}

	public void GameplayStart() {
		CharacterDefinition definition = _hook.playerCharacterDefinition;
		Character character = Object.Instantiate(definition.characterPrefab);
		character.definition = definition;
		Object.DontDestroyOnLoad(character.gameObject);
		playerAvatar = character.gameObject.AddComponent<PlayerAvatar>();
	}

	public void GameplayEnd() {
		Object.Destroy(playerAvatar.gameObject);
		gameplayInited = false;
		paused = false;
	}

	public void Update() {
		Audio.Refresh();
	}

	/// <summary>
	/// Seconds since Init, paused time included.
	/// </summary>
	public float Lifetime() {
		return Time.time - _initTime;
	}

	public void Destructor() {
		inited = false;
		gameplayInited = false;
	}
}
