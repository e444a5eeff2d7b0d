// Stand-in for the Rewired input library: only the members the game's scripts call, and, for the
// host alone, Press and SetAxis to feed input.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired {
	public class InputManager : MonoBehaviour {
	}

	public static class ReInput {
		public static readonly PlayerHelper players = new PlayerHelper();

		public class PlayerHelper {
			Dictionary<int, Player> _players = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId) {
				if (!_players.ContainsKey(playerId)) {
					_players[playerId] = new Player();
				}
				return _players[playerId];
			}
		}
	}

	public class Player {
		Dictionary<string, int> _pressFrames = new Dictionary<string, int>();
		Dictionary<string, float> _axes = new Dictionary<string, float>();

		public bool GetButtonDown(string actionName) {
			int frame;
			return _pressFrames.TryGetValue(actionName, out frame) && frame == Time.frameCount;
		}

		public float GetAxis(string actionName) {
			float value;
			return _axes.TryGetValue(actionName, out value) ? value : 0f;
		}

		/// <summary>
		/// For the host: the button is down for the next frame only.
		/// </summary>
		public void Press(string actionName) {
			_pressFrames[actionName] = Time.frameCount + 1;
		}

		/// <summary>
		/// For the host: the axis holds the value until it is set again.
		/// </summary>
		public void SetAxis(string actionName, float value) {
			_axes[actionName] = value;
		}
	}
}
