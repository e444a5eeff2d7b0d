// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): only the
// members the game's scripts call. There is no navigation: the host selects as a click would.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Color color = new Color(1f, 1f, 1f);
		public Sprite sprite;

		public RectTransform rectTransform {
			get { return (RectTransform)transform; }
		}
	}

	public class Text : MonoBehaviour {
		public string text;
	}

	public class Button : MonoBehaviour {
		public void Select() {
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}

namespace UnityEngine.EventSystems {
	public class BaseEventData {
	}

	public interface ISelectHandler {
		void OnSelect(BaseEventData eventData);
	}

	public class EventSystem : MonoBehaviour {
		public static EventSystem current;

		void Awake() {
			if (current == null) {
				current = this;
			}
		}

		/// <summary>
		/// Tells the selected object's ISelectHandler components.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) {
			if (selected == null) {
				return;
			}
			foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>()) {
				handler.OnSelect(new BaseEventData());
			}
		}
	}
}
