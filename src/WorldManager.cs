using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Knows the loaded scene's World and moves the player between scenes.
/// </summary>
public class WorldManager {
	private World _current;
	private string _targetName;

	/// <summary>
	/// The loaded scene's World. A missing worldInfoDefinition falls back to the default one.
	/// </summary>
	public World current {
		get {
			if (_current == null) {
				_current = Object.FindObjectOfType<World>();
				if (_current.worldInfoDefinition == null) {
					_current.worldInfoDefinition = Game.Session.prefabLibrary.defaultWorldInfoDefinition;
				}
			}
			return _current;
		}
	}

	/// <summary>
	/// Once the scene is loaded, the player's character arrives at the Waypoint named target.
	/// </summary>
	public void TravelToScene(string scene, string target, bool fadeBgMusic) {
		if (fadeBgMusic) {
			Game.Session.Audio.FadeOut(AudioCategory.MUSIC);
		}

		_targetName = target;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(scene);
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		SceneManager.sceneLoaded -= OnSceneLoaded;
		GameObject.Find(_targetName).GetComponent<Waypoint>().CharacterArrival(Game.Session.playerAvatar.character);
	}
}
