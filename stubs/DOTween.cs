// Stand-in for the DOTween tween library (DG.Tweening): only the members the game's scripts call.
// Tweens take their start values when they first run and advance by Time.deltaTime each frame,
// driven by a hidden MonoBehaviour of this stand-in's own.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease { Linear, InBack, OutBack }

	public delegate void TweenCallback();

	public class Tween {
		internal float duration;
		internal float elapsed;
		internal int loops = 1;
		/// <summary>
		/// This stub eases linearly unless SetEase is called, while DOTween's default ease is
		/// OutQuad.
		/// </summary>
		internal Ease ease = Ease.Linear;
		internal TweenCallback onComplete;
		internal bool active = true;
		internal Func<Action<float>> begin;
		Action<float> _apply;

		public bool IsActive() {
			return active;
		}

		public void Kill(bool complete = false) {
			if (active && complete) {
				Goto(duration);
				Complete();
			}
			active = false;
		}

		internal virtual void Goto(float time) {
			elapsed = time;
			if (_apply == null) {
				_apply = begin();
			}
			_apply(Eased(duration > 0f ? Mathf.Clamp(time / duration, 0f, 1f) : 1f));
		}

		internal void Complete() {
			active = false;
			if (onComplete != null) {
				onComplete();
			}
		}

		// Returns true once the tween has ended; one that loops forever restarts instead.
		internal bool Step(float deltaTime) {
			float time = elapsed + deltaTime;
			if (time >= duration && loops == -1) {
				time -= duration;
			}
			Goto(Math.Min(time, duration));
			if (time >= duration) {
				Complete();
			}
			return !active;
		}

		float Eased(float t) {
			const float s = 1.70158f;
			switch (ease) {
				case Ease.InBack:
					return t * t * ((s + 1f) * t - s);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				default:
					return t;
			}
		}
	}

	public class Tweener : Tween {
	}

	public class Sequence : Tween {
		List<KeyValuePair<float, Tween>> _tweens = new List<KeyValuePair<float, Tween>>();

		public Sequence Insert(float atPosition, Tween tween) {
			DOTween.tweens.Remove(tween);
			_tweens.Add(new KeyValuePair<float, Tween>(atPosition, tween));
			duration = Math.Max(duration, atPosition + tween.duration);
			return this;
		}

		internal override void Goto(float time) {
			elapsed = time;
			foreach (KeyValuePair<float, Tween> inserted in _tweens) {
				Tween tween = inserted.Value;
				if (tween.active && time >= inserted.Key) {
					tween.Goto(Math.Min(time - inserted.Key, tween.duration));
					if (time - inserted.Key >= tween.duration) {
						tween.Complete();
					}
				}
			}
		}
	}

	public static class DOTween {
		internal static List<Tween> tweens = new List<Tween>();
		static TweenRunner _runner;

		public static Sequence Sequence() {
			return Add(new Sequence());
		}

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) {
			return Add(new Tweener { duration = duration, begin = () => {
				float from = getter();
				return p => setter(from + (endValue - from) * p);
			} });
		}

		internal static T Add<T>(T tween) where T : Tween {
			if (_runner == null) {
				GameObject gameObject = new GameObject("[DOTween]");
				GameObject.DontDestroyOnLoad(gameObject);
				_runner = gameObject.AddComponent<TweenRunner>();
			}
			tweens.Add(tween);
			return tween;
		}

		class TweenRunner : MonoBehaviour {
			void Update() {
				foreach (Tween tween in tweens.ToArray()) {
					if (!tween.active || tween.Step(Time.deltaTime)) {
						tweens.Remove(tween);
					}
				}
			}

			void OnDestroy() {
				tweens.Clear();
			}
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
			tween.ease = ease;
			return tween;
		}

		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}

		/// <summary>
		/// -1 loops forever.
		/// </summary>
		public static T SetLoops<T>(this T tween, int loops) where T : Tween {
			// Only -1 has an effect here, and any other count plays once; DOTween repeats a tween
			// that many times.
			tween.loops = loops;
			return tween;
		}
	}

	public static class ShortcutExtensions {
		/// <summary>
		/// The snapping argument is ignored here; DOTween rounds the positions to integers when it
		/// is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return DOTween.Add(new Tweener { duration = duration, begin = () => {
				Vector3 from = target.position;
				return p => target.position = from + (endValue - from) * p;
			} });
		}

		/// <summary>
		/// Shakes around the start position and ends where it began.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) {
			// Here the shake follows a fixed cosine and sine path and ignores randomness and
			// snapping; DOTween shakes in random directions.
			return DOTween.Add(new Tweener { duration = duration, begin = () => {
				Vector3 from = target.position;
				return p => {
					float angle = p * duration * vibrato * 6.2832f;
					float size = p >= 1f ? 0f : strength * (fadeOut ? 1f - p : 1f);
					target.position = from + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle * 1.3f), 0f) * size;
				};
			} });
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
			return DOTween.Add(new Tweener { duration = duration, begin = () => {
				float from = target.localScale.y;
				return p => target.localScale = new Vector3(target.localScale.x, from + (endValue - from) * p, target.localScale.z);
			} });
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration) {
			return DOTween.Add(new Tweener { duration = duration, begin = () => {
				Color from = target.color;
				return p => target.color = Color.Lerp(from, endValue, p);
			} });
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
			return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);
		}
	}
}
