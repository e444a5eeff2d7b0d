// Stand-in for Unity's UnityEngine.SceneManagement: a load takes effect at the start of the next
// frame, building the scene that the host registered under that name (see EngineHost).
using System;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager {
		internal static string pendingScene;
		static string _activeScene;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) {
			pendingScene = sceneName;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = _activeScene };
		}

		internal static void Loaded(string name) {
			_activeScene = name;
			if (sceneLoaded != null) {
				sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
			}
		}

		internal static void Reset() {
			pendingScene = null;
			sceneLoaded = null;
		}
	}
}
