using System.Collections.Generic;

/// <summary>
/// The player's progress for one gameplay run: world object data by unique id and the characters
/// following the player.
/// </summary>
public class PlayerManager {
	public Dictionary<string, WorldObjectPlayerData> worldObjects = new Dictionary<string, WorldObjectPlayerData>();
	public List<CharacterDefinition> followCharacters = new List<CharacterDefinition>();

	public bool IsFollowCharacter(CharacterDefinition definition) {
		return followCharacters.Contains(definition);
	}

	public void RemoveFollowCharacter(CharacterDefinition definition, bool playSfx) {
		followCharacters.Remove(definition);

		if (playSfx) {
			Game.Session.Audio.Play(AudioCategory.SOUND, definition.sfxFollow);
		}
	}
}

public class WorldObjectPlayerData {
	public List<string> flags;

	public WorldObjectPlayerData(List<string> flags) {
		this.flags = flags ?? new List<string>();
	}
}
