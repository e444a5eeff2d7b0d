// Stand-in for the rest of the Unity engine that the game's scripts call: display, time,
// rendering, audio and 2D physics, with only those members. The host sets the display.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static Resolution[] resolutions = new Resolution[0];
		public static Resolution currentResolution;
		public static bool fullScreen;

		// Nothing is drawn, so only the window mode is kept.
		public static void SetResolution(int width, int height, bool fullscreen) {
			fullScreen = fullscreen;
		}
	}

	/// <summary>
	/// Every frame lasts 1/60 s.
	/// </summary>
	public static class Time {
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static int frameCount;
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor;
	}

	public class Sprite : Object {
	}

	public class Material : Object {
	}

	public class SpriteRenderer : Behaviour {
		public Color color = new Color(1f, 1f, 1f);
		public Sprite sprite;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	/// <summary>
	/// Draws nothing.
	/// </summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class AudioClip : Object {
		int _samples;
		int _frequency;

		public float length {
			get { return (float)_samples / _frequency; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, _samples = lengthSamples, _frequency = frequency };
		}
	}

	/// <summary>
	/// Plays silently: isPlaying turns false once the clip's length over the pitch has passed,
	/// unless it loops.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool _playing;
		float _startTime;

		public bool isPlaying {
			get { return _playing && (loop || Time.time - _startTime < clip.length / pitch); }
		}

		public void Play() {
			_playing = true;
			_startTime = Time.time;
		}

		public void Stop() {
			_playing = false;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
	}

	public static class Physics2D {
		static HashSet<(int, int)> _ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (ignore) {
				_ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
			}
		}

		internal static bool IsIgnored(int layer1, int layer2) {
			return _ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}
	}
}
