/*
 * Serializable description of one dialogue step: where the avatar sits, who speaks, entry and exit
 * effects, text speed, background, delay before the next step, and string keys for audio and text.
 */
using UnityEngine;

[System.Serializable]
public class DialogueElement  {
	public enum CharacterEffectEntry
	{
		none,
		normal
	}
	public enum CharacterEffectExit
	{
		none,
		normal
	}
	public enum AvatarPos
	{
		left,
		right,
		center
	}

	/// <summary>
	/// Hidden from the inspector but still serialized, as a public field.
	/// </summary>
	[HideInInspector]
	public string name;
	public AvatarPos position;
	public string characterName;
	public Sprite characterPic;
	public CharacterEffectEntry entry;
	public CharacterEffectExit exit;
	public float textPlaybackSpeed; 
	public Sprite background;
	public float delayNextDialog;
	public string audioKey;
	public string dialogTextKey;
}
