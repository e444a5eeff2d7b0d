using DG.Tweening;

public static class TweenUtils {
	/// <summary>
	/// A null tween is left alone, and with onlyIfActive so is one already killed or complete.
	/// </summary>
	public static void KillTweener(Tween tween, bool complete, bool onlyIfActive) {
		if (tween == null || (onlyIfActive && !tween.IsActive())) {
			return;
		}

		tween.Kill(complete);
	}
}
