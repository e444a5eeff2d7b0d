/*
 * Serializable data for a character: prefab, movement, portrait placement, gift acceptance with
 * conditions, behavior items, expression sprites, conditional optional parts, pre- and
 * post-interaction condition-action lists, and voice and follow sounds. Expressions are looked up
 * by name and fall back to the first entry in the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterDefinition : Definition {
	public string characterName;

	public Character characterPrefab;

	public bool notUnique;
	public bool notInteractive;
	public bool cantDismiss;

	public float movementSpeed;

	public Vector2 portraitPosition;
	public bool portraitLocked;

	public bool acceptsGifts;
	public bool acceptGiftsOrCheck = false;
	public List<GameCondition> acceptGiftsConditions = new List<GameCondition>();

	public bool behaviorItemsWhileFollowing = false;
	public List<ItemDefinition> behaviorItems = new List<ItemDefinition>();

	public List<CharacterExpressionSubDefinition> expressions = new List<CharacterExpressionSubDefinition>();

	public List<CharacterOptionalPartSubDefinition> optionalParts = new List<CharacterOptionalPartSubDefinition>();

	public List<GameConditionsActions> preInteractions = new List<GameConditionsActions>();

	public List<GameConditionsActions> postInteractions = new List<GameConditionsActions>();

	public AudioClipVolPit sfxVoice = new AudioClipVolPit();
	public AudioClipVolPit sfxFollow = new AudioClipVolPit();

	/// <summary>
	/// Scans the list in order and returns the first expression whose name matches exactly; with no
	/// match, such as a misspelled name, it returns the default expression, which may be null.
	/// </summary>
	public CharacterExpressionSubDefinition GetExpressionByName(string expressionName) {
		for (int i = 0; i < expressions.Count; i++) {
			if (expressions[i].expressionName == expressionName) {
				return expressions[i];
			}
		}

		return GetDefaultExpression();
	}

	/// <summary>
	/// The first list entry serves as the default; an empty list yields null, so callers must
	/// handle that case.
	/// </summary>
	public CharacterExpressionSubDefinition GetDefaultExpression() {
		if (expressions.Count > 0) {
			return expressions[0];
		}
		return null;
	}
}

[Serializable]
public class CharacterExpressionSubDefinition : SubDefinition {
	public string expressionName;
	public Sprite expressionSprite;
}

[Serializable]
public class CharacterOptionalPartSubDefinition : SubDefinition {
	public Sprite partSprite;
	public Vector2 partPosition;
	public GameCondition condition = new GameCondition();
}
