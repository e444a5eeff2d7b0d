/*
 * Serializable data record holding a badge's type, quest name, hint, name, description and sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class BadgeDefinition: Definition
{
	public BadgeType badgeType;
	public string questName;
	public string badgeHint;
	public string badgeName;
	public string badgeDescription;
	public Sprite badgeSprite;
}
