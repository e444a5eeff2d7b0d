using System;
using System.Collections.Generic;

/// <summary>
/// Checks the conditions that gate waypoints and other game logic.
/// </summary>
public class LogicManager {
	/// <summary>
	/// An empty list is met. With orCheck one met condition is enough, otherwise all must be met.
	/// </summary>
	public bool IsConditionListMet(List<GameCondition> conditions, bool orCheck) {
		if (conditions.Count == 0) {
			return true;
		}

		for (int i = 0; i < conditions.Count; i++) {
			bool met = IsConditionMet(conditions[i]);
			if (met && orCheck) {
				return true;
			}
			if (!met && !orCheck) {
				return false;
			}
		}

		return !orCheck;
	}

	private bool IsConditionMet(GameCondition condition) {
		WorldObjectPlayerData data;
		return Game.Session.Player.worldObjects.TryGetValue(condition.uId, out data) && data.flags.Contains(condition.flagName);
	}
}

/// <summary>
/// Met when the player data of the world object with this uId holds the flag.
/// </summary>
[Serializable]
public class GameCondition {
	public string uId;
	public string flagName;
}

[Serializable]
public class GameConditionsActions {
}
