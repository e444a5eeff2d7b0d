/*
 * Scene component that starts up and drives Game.Session. The first instance survives scene loads,
 * sets the physics layer collision rules, initialises the session, forwards Update every frame and
 * shuts the session down when destroyed. Copies found later destroy themselves: a copy in a
 * gameplay scene first initialises gameplay managers and then starts gameplay in Start, while a
 * copy in the title scene ends any running gameplay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;

public class GameSessionHook : MonoBehaviour {
	public GameCamera gameCamera;
	public InputManager inputManager;
	public EventSystem eventSystem;
	public GamePrefabLibrary prefabLibrary;
	public GameSoundLibrary soundLibrary;
	public GameCanvas gameCanvas;
	public CharacterDefinition playerCharacterDefinition;
	public DebugProfileDefinition debugProfile;
	public bool isSteamBuild;
	public bool isTitleScene;
	
	private bool _legitimate;
	private bool _unfocused;
	public bool unfocused {
		get { return _unfocused; }
	}
	
	
	void Awake() {
		_legitimate = false;
		if (Game.Session.inited == true) {
			if (Game.Session.gameplayInited == false && isTitleScene == false) {
				Game.Session.InitManagers(false, true);
			} else {
				if (Game.Session.gameplayInited == true && isTitleScene == true) {
					Game.Session.GameplayEnd();
				}

				Destroy(gameObject);
			}

		} else {
			_legitimate = true;
			
			GameObject.DontDestroyOnLoad(gameObject);
			Physics2D.IgnoreLayerCollision(10, 0, true);
			Physics2D.IgnoreLayerCollision(10, 12, true);
			Physics2D.IgnoreLayerCollision(9, 12, true);
			
			Game.Session.Init(this);
		}
	}
	
	void Start() {
		// Only copies outside the title scene reach this step; they start gameplay, then remove
		// themselves.
		if (_legitimate == false && isTitleScene == false) {
			Game.Session.GameplayStart();
			Destroy(gameObject);
			
		} else {
			Game.Session.Start();
		}
	}
	
	void Update() {
		Game.Session.Update();
	}
	
	void OnApplicationFocus(bool hasFocus)
	{
		_unfocused = !hasFocus;
	}
	
	void OnDestroy() {
		// Only the first instance owns the session, so only it calls the session's teardown.
		if (_legitimate == true) {
			Game.Session.Destructor();
			
		}
	}
}
