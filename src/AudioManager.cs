/*
 * Plays clips through AudioLinks that tie each AudioSource to its category and base volume. For
 * example, a link volume of 0.8 with musicVol 0.5 gives a source volume of 0.4. Refresh, called
 * from the session's Update, reapplies that product and removes finished sources. Saved-volume
 * changes and link fades therefore reach the sources only when Refresh runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public enum AudioCategory {
	MUSIC,
	SOUND
}

[Serializable]
public class AudioClipVol {
	public AudioClip clip;
	public float volume = 1f;
}

[Serializable]
public class AudioClipVolPit : AudioClipVol {
	public float pitch = 1f;
}

/// <summary>
/// Plays each clip on a new AudioSource of the session's object. A source's volume is its link's
/// volume times the saved volume of its category.
/// </summary>
public class AudioManager {
	private GameObject _gameObject;
	private List<AudioLink> _links = new List<AudioLink>();

	public AudioManager(GameObject gameObject) {
		_gameObject = gameObject;
	}

	public AudioLink Play(AudioCategory category, AudioClip clip, float volume = 1f, float pitch = 1f, bool loop = false) {
		AudioSource audioSource = _gameObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.pitch = pitch;
		audioSource.loop = loop;
		audioSource.volume = volume * CategoryVolume(category);
		// A null clip is never played, so its link counts as complete and the next Refresh
		// destroys the source.
		if (clip != null) {
			audioSource.Play();
		}

		AudioLink link = new AudioLink(audioSource, category, volume);
		_links.Add(link);
		return link;
	}

	public AudioLink Play(AudioCategory category, AudioClipVolPit clipVolPit, bool loop = false) {
		return Play(category, clipVolPit.clip, clipVolPit.volume, clipVolPit.pitch, loop);
	}

	/// <summary>
	/// Applies the saved volumes, and drops and destroys the links that have finished.
	/// </summary>
	public void Refresh() {
		// Walks backwards so that RemoveAt does not shift the entries still to visit.
		for (int i = _links.Count - 1; i >= 0; i--) {
			if (_links[i].IsComplete()) {
				GameObject.Destroy(_links[i].audioSource);
				_links.RemoveAt(i);
			} else {
				_links[i].audioSource.volume = _links[i].volume * CategoryVolume(_links[i].category);
			}
		}
	}

	public void FadeOut(AudioCategory category) {
		for (int i = 0; i < _links.Count; i++) {
			if (_links[i].category == category) {
				_links[i].FadeOut();
			}
		}
	}

	private float CategoryVolume(AudioCategory category) {
		// Any category other than MUSIC uses the sound volume.
		return category == AudioCategory.MUSIC ? Game.Persistence.saveData.musicVol : Game.Persistence.saveData.soundVol;
	}
}

public class AudioLink {
	public AudioSource audioSource;
	public AudioCategory category;
	public float volume;

	private Tweener _volumeTweener;

	public AudioLink(AudioSource audioSource, AudioCategory category, float volume) {
		this.audioSource = audioSource;
		this.category = category;
		this.volume = volume;
	}

	public bool IsComplete() {
		// A looping source stays incomplete until something stops it, such as FadeOut.
		return audioSource == null || !audioSource.isPlaying;
	}

	public void VolumeTo(float volume, float duration) {
		// Kills any running fade without completing it, so that fade's OnComplete does not fire.
		TweenUtils.KillTweener(_volumeTweener, false, true);

		if (duration > 0f) {
			// Tweens the link's volume field, not the source; the change reaches the source
			// through Refresh.
			_volumeTweener = DOTween.To(() => this.volume, v => this.volume = v, volume, duration);
		} else {
			this.volume = volume;
		}
	}

	public void FadeOut() {
		VolumeTo(0f, 0.25f);
		// VolumeTo with 0.25 seconds always sets _volumeTweener, so the stop waits for the fade to
		// end.
		_volumeTweener.OnComplete(audioSource.Stop);
	}
}
