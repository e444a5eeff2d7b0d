using Rewired;

/// <summary>
/// Global access to the running session, the player's saved choices and the input.
/// </summary>
public static class Game {
	public static readonly GameSession Session = new GameSession();
	public static readonly GamePersistence Persistence = new GamePersistence();

	public static Player Input {
		get { return ReInput.players.GetPlayer(0); }
	}
}

public class GamePersistence {
	public SaveData saveData = new SaveData();
}

/// <summary>
/// The player's choices. Nothing loads or saves it to disk yet.
/// </summary>
public class SaveData {
	public float musicVol = 0.5f;
	public float soundVol = 0.5f;
	// -1 means no saved choice.
	public int resolutionIndex = -1;
	// 0 is windowed and 1 is fullscreen.
	public int windowMode = 0;
	public bool enforceRatio;
}
