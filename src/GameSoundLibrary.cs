/*
 * Inspector-assigned sounds, grouped as voice clips and sound effects. Each is an AudioClipVolPit
 * entry and holds no logic of its own.
 */
using UnityEngine;

public class GameSoundLibrary : MonoBehaviour {
	// voice
	public AudioClipVolPit voiceNarrator;
	public AudioClipVolPit voicePaper;
	public AudioClipVolPit voiceWood;
	public AudioClipVolPit voiceStone;
	public AudioClipVolPit voicePlaque;

	// sfx
	public AudioClipVolPit sfxActionBlocked;
	public AudioClipVolPit sfxItemCollect;
	public AudioClipVolPit sfxItemPlace;
	public AudioClipVolPit sfxItemDrop;
	public AudioClipVolPit sfxItemDigUp;
	public AudioClipVolPit sfxQuestNotification;
	public AudioClipVolPit sfxLeverPull;
	public AudioClipVolPit sfxLeverFail;
	public AudioClipVolPit sfxTorchLit;
	public AudioClipVolPit sfxTorchExtinguished;
	public AudioClipVolPit sfxFoilageTuffleBounce;
	public AudioClipVolPit sfxFoilageTuffleRotate;
	public AudioClipVolPit sfxLanturnSwing;
}
