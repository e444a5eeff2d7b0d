/*
 * Sets the window's resolution and fullscreen state from saved settings, keeps the rendered image
 * at 16:9 and moves the camera to follow a target. Awake builds the list of offered resolutions.
 * Start checks the saved resolution index against that list and applies the settings. Update
 * reapplies them whenever the real fullscreen state no longer matches the saved window mode.
 * LateUpdate places the camera at its starting position plus the target's position;
 * SetCameraTarget and ShakeCamera share one tweener and the _isAnimating flag, which pauses that
 * following while a tween runs.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {
	public const float SCREEN_DEFAULT_WIDTH = 1920f;
	public const float SCREEN_DEFAULT_HEIGHT = 1080f;

	/// <summary>
	/// Read in pairs with SCREEN_RES_HEIGHTS by index, so both arrays must keep the same length and
	/// order.
	/// </summary>
	public readonly int[] SCREEN_RES_WIDTHS = new int[] {
		1024, 1152, 1280, 1366, 1600, 1920
	};

	public readonly int[] SCREEN_RES_HEIGHTS = new int[] {
		576, 648, 720, 768, 900, 1080
	};

	public delegate void GameCameraDelegate();
	/// <summary>
	/// Raised only by Refresh(true), which Update calls when the fullscreen state drifts from the
	/// saved window mode.
	/// </summary>
	public event GameCameraDelegate WindowModeForceChangedEvent;
	
	private Camera _camera;
	private float _targetAspectRatio;
	private int _maxWidth;
	private int _maxHeight;

	/// <summary>
	/// Offered resolutions; saveData.resolutionIndex and the option strings from
	/// GetScreenResolutionOptions both index into this list.
	/// </summary>
	private List<Vector2> _screenResolutions = new List<Vector2>();

	/// <summary>
	/// Camera position at Start, added as a fixed offset to whatever point the camera follows or
	/// moves to.
	/// </summary>
	private Vector3 _origPosition;
	private Vector3 _offsetVector = new Vector3(0f,6f,6f);
	private bool _isTrackingTarget;
	private Transform _targetTransform;
	
	private bool _isAnimating;
	private Tweener _cameraTweener;

	public Camera camera {
		get { return _camera; }
	}

	public bool isAnimating {
		get { return _isAnimating; }
	}

	/// <summary>
	/// True when following with no explicit transform, which makes LateUpdate follow the player
	/// avatar.
	/// </summary>
	public bool isPlayerTarget {
		get { return _isTrackingTarget && _targetTransform == null; }
	}

	public Vector3 offsetVector {
		get { return _offsetVector; }
	}


	void Awake() {
		_camera = GetComponent<Camera>();
		_targetAspectRatio = 16f / 9f;
		
		Resolution userResolution = Screen.currentResolution;
		// The last reported resolution is taken as the display maximum; if the list is empty, the
		// current resolution is used instead.
		if (Screen.resolutions.Length > 0) {
			userResolution = Screen.resolutions[Screen.resolutions.Length-1];
		}
		_maxWidth = userResolution.width;
		_maxHeight = userResolution.height;

		for (int i=0; i<SCREEN_RES_WIDTHS.Length; i++) {
			// Entry 0 is always kept, so the list is never empty; the others need both sides
			// strictly smaller than the maximum. On a 1920x1080 display, 1920x1080 itself is
			// dropped and the list ends at 1600x900.
			if (i == 0 || (SCREEN_RES_WIDTHS[i] < _maxWidth && SCREEN_RES_HEIGHTS[i] < _maxHeight)) {
				_screenResolutions.Add(new Vector2(SCREEN_RES_WIDTHS[i], SCREEN_RES_HEIGHTS[i]));
			}
		}
	}

	void Start() {
		_origPosition = transform.position;
		_isTrackingTarget = true;

		// -1 means nothing was chosen yet, so the largest offered resolution is picked; a stored
		// index is clamped because the list can be shorter on a smaller display.
		if (Game.Persistence.saveData.resolutionIndex == -1) {
			Game.Persistence.saveData.resolutionIndex = _screenResolutions.Count-1;
			
		} else {
			Game.Persistence.saveData.resolutionIndex = Mathf.Clamp(
				Game.Persistence.saveData.resolutionIndex,
				0,
				_screenResolutions.Count-1
			);
		}

		Refresh();
	}

	void Update() {
		// Window mode 0 is applied as windowed and 1 as fullscreen, so either mismatch triggers a
		// forced refresh.
		if (Game.Persistence.saveData.windowMode == 0 && Screen.fullScreen == true) {
			Refresh(true);
			
		} else if (Game.Persistence.saveData.windowMode == 1 && Screen.fullScreen == false) {
			Refresh(true);
		}
	}

	public void Refresh(bool forced=false) {
		if (Game.Persistence.saveData.windowMode == 0) {
			Screen.SetResolution((int)_screenResolutions[Game.Persistence.saveData.resolutionIndex].x, (int)_screenResolutions[Game.Persistence.saveData.resolutionIndex].y, false);
			_camera.rect = new Rect(0f, 0f, 1f, 1f);

		} else {
			// In fullscreen without enforceRatio the native maximum is used and the viewport is
			// letterboxed below; with enforceRatio the largest offered resolution fills the whole
			// viewport.
			if (!Game.Persistence.saveData.enforceRatio) {
				Screen.SetResolution(_maxWidth, _maxHeight, true);
			} else {
				Screen.SetResolution((int)_screenResolutions[_screenResolutions.Count-1].x, (int)_screenResolutions[_screenResolutions.Count-1].y, true);
			}

			if (!Game.Persistence.saveData.enforceRatio) {
				float userWindowAspectRatio = (float)_maxWidth / _maxHeight;
				float scaleHeight;
				float scaleWidth;
				
				// Wider than 16:9 gets side bars: at 2560x1080 the ratio is about 2.370, so
				// scaleWidth is 1 - 1.778/2.370 = 0.25 and the rect starts at x 0.125 with width
				// 0.75.
				if (userWindowAspectRatio > _targetAspectRatio)  {
					scaleWidth = 1f - (_targetAspectRatio / userWindowAspectRatio);
					
					_camera.rect = new Rect(scaleWidth / 2f, 0f, 1f - scaleWidth, 1f);
					
				} else if (userWindowAspectRatio < _targetAspectRatio) {
					// Taller than 16:9 gets top and bottom bars: at 1920x1200 the ratio is 1.6, so
					// scaleHeight is 1 - 1.6/1.778 = 0.1, giving y 0.05 and height 0.9.
					scaleHeight = 1f - (userWindowAspectRatio / _targetAspectRatio);
					
					_camera.rect = new Rect(0f, scaleHeight / 2f, 1f, 1f - scaleHeight);
					
				} else {
					_camera.rect = new Rect(0f, 0f, 1f, 1f);
				}

			} else {
				_camera.rect = new Rect(0f, 0f, 1f, 1f);

			}
		}

		if (forced == true && WindowModeForceChangedEvent != null) {
			WindowModeForceChangedEvent();
		}
	}

	/// <summary>
	/// Strings follow the order of _screenResolutions, such as "1280 x 720", so a chosen option's
	/// index can be stored as resolutionIndex.
	/// </summary>
	public List<string> GetScreenResolutionOptions() {
		List<string> stringOptions = new List<string>();

		for (int i=0; i<_screenResolutions.Count; i++) {
			stringOptions.Add(_screenResolutions[i].x.ToString() + " x " + _screenResolutions[i].y.ToString());
		}

		return stringOptions;
	}

	void LateUpdate() {
		// Following reads the player avatar, so nothing moves until gameplay is initialised.
		if (Game.Session.gameplayInited == false) {
			return;
		}

		// While a tween runs it owns the position; following resumes once CameraAnimationComplete
		// clears the flag.
		if (_isTrackingTarget == true && _isAnimating == false) {
			Vector3 position = Game.Session.playerAvatar.character.transform.position;
			if (_targetTransform != null) {
				position = _targetTransform.position;
			}
			
			transform.position = _origPosition + position;
		}
	}

	/// <summary>
	/// A null transform means follow the player avatar. The camera moves to the target first, then
	/// LateUpdate keeps it there.
	/// </summary>
	public void SetCameraTarget(Transform transform, float duration=0f, Ease ease=Ease.Linear) {
		_targetTransform = transform;
		_isTrackingTarget = true;

		Vector3 position = Game.Session.playerAvatar.character.transform.position;
		if (_targetTransform != null) {
			position = _targetTransform.position;
		}

		RetargetAnimation(position, duration, ease);
	}

	/// <summary>
	/// Following is turned off, so the camera stays at this point after arriving; the Vector2
	/// becomes a Vector3 with z 0.
	/// </summary>
	public void SetCameraTarget(Vector2 position, float duration=0f, Ease ease=Ease.Linear) {
		_targetTransform = null;
		_isTrackingTarget = false;

		RetargetAnimation(position, duration, ease);
	}

	private void RetargetAnimation(Vector3 position, float duration=0f, Ease ease=Ease.Linear) {
		// The previous tween is stopped first so that two tweens never drive the transform at
		// once.
		TweenUtils.KillTweener(_cameraTweener, false, true);
		
		if (duration > 0f) {
			_isAnimating = true;
			_cameraTweener = transform.DOMove(_origPosition + position, duration, false)
				.SetEase(ease)
				.OnComplete(CameraAnimationComplete);
			
		} else {
			// A duration of zero or less jumps straight to the target.
			transform.position = _origPosition + position;
			CameraAnimationComplete();
		}
	}

	public void ShakeCamera(float duration, float strength, bool fadeOut) {
		TweenUtils.KillTweener(_cameraTweener, false, true);
		
		_isAnimating = true;
		// A negative duration starts an endless shake in 10-second loops with no completion
		// callback, so _isAnimating stays true until a later RetargetAnimation call clears it.
		if (duration >= 0f) {
			_cameraTweener = transform.DOShakePosition(duration, strength, 25, 100f, false, fadeOut)
				.OnComplete(CameraAnimationComplete);

		} else {
			_cameraTweener = transform.DOShakePosition(10f, strength, 25, 100f, false, false)
				.SetLoops(-1);

		}
	}
	
	private void CameraAnimationComplete() {
		_isAnimating = false;
	}

	void OnDestroy() {
		// Stops any running tween so it does not keep driving this transform after destruction.
		TweenUtils.KillTweener(_cameraTweener, false, true);
	}
}
