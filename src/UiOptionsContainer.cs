/*
 * Runs the options panel: opening and closing tweens, the two arrows beside the selected row,
 * closing input, and left/right input that changes the selected UiOption's value. Activate selects
 * a row and marks the panel active, after which Update reads input each frame and Deactivate
 * clears the selection. Each UiOption reports itself through activeOption when selected, and
 * Refresh then places and dims the arrows from that row's limits. Holding a direction changes the
 * value once at once, then repeats after a delay. The exiting flag records whether the panel was
 * closed through the exit-game button.
 */
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class UiOptionsContainer : MonoBehaviour
{
    public Image overlay;
    public CanvasGroup canvasGroup;
    public CanvasGroup paperCanvasGroup;
    public UiOption[] options;
    public Image arrowLeft;
    public Image arrowRight;
    public Sprite arrowLeftSelectedSprite;
    public Sprite arrowRightSelectedSprite;
    public AudioClipVol sfxOptionsOpen;
    public AudioClipVol sfxOptionsClose;
    public AudioClipVol sfxMoveOption;
    public AudioClipVol sfxChangeOption;

    /// <summary>
    /// Original arrow sprites, saved in Start so Update can restore them when the highlight ends.
    /// </summary>
    private Sprite _arrowLeftSprite;
    private Sprite _arrowRightSprite;
    private bool _isActive;
    private UiOption _activeOption;
    private bool _exiting;
    /// <summary>
    /// Direction wanted this frame (-1, 0 or 1); the last-frame copy lets Update spot a release or
    /// a reversal.
    /// </summary>
    private int _changeDirection;
    private int _lastChangeDirection;
    /// <summary>
    /// True once the immediate first change of a hold has happened; later changes then wait for the
    /// repeat delay.
    /// </summary>
    private bool _firstChangeDone;
    /// <summary>
    /// Both timestamps come from Game.Session.Lifetime(): when the hold began and when the value
    /// last changed.
    /// </summary>
    private float _firstChangeTimestamp;
    private float _changeTimestamp;

    /// <summary>
    /// Write-only; called by UiOption.OnSelect so the panel follows whatever row the event system
    /// selects.
    /// </summary>
    public UiOption activeOption {
        set { _activeOption = value; }
    }

    public bool isActive {
        get { return _isActive; }
    }

    public bool exiting {
        get { return _exiting; }
    }

    void Start()
    {
        // Start in the state CloseAnimation ends in (faded out, half height) so OpenAnimation can
        // tween from there.
        paperCanvasGroup.alpha = 0;
        paperCanvasGroup.transform.localScale = new Vector3(1, 0.5f, 1);
        _arrowLeftSprite = arrowLeft.sprite;
        _arrowRightSprite = arrowRight.sprite;
        Refresh(true);
    }
    
    void Update()
    {
        // Nothing runs while closed or before any row has been selected.
        if(!_isActive || _activeOption == null)
        {
            return;
        }

        if(!Game.Session.gameplayInited)
        {
            Game.Session.titleCanvas.statusContainer.ShowInputPrompts(null, null, null, "CLOSE");
            if(Game.Input.GetButtonDown("UiCancel") || Game.Input.GetButtonDown("UiSelect") || Game.Input.GetButtonDown("UiStart"))
            {
                Game.Session.titleCanvas.DeactivateUi();
            }
        }
        else
        {
            Game.Session.gameCanvas.statusContainer.ShowInputPrompts(null, "EXIT GAME", null, "CLOSE");
            // In gameplay the alternate button marks the close as an exit. The cancel check runs
            // after it, so if both are pressed in the same frame exiting ends up false.
            if(Game.Input.GetButtonDown("UiAltInteract"))
            {
                _exiting = true;
                Game.Session.gameCanvas.DeactivateUi();
            }

            if(Game.Input.GetButtonDown("UiCancel") || Game.Input.GetButtonDown("UiSelect") || Game.Input.GetButtonDown("UiStart"))
            {
                _exiting = false;
                Game.Session.gameCanvas.DeactivateUi();
            }
        }

        _changeDirection = 0;

        // The stick must pass 0.75 to count, and a direction with no room left is ignored, so its
        // arrow does not light up.
        if(Game.Input.GetAxis("Horizontal") < -0.75f && !_activeOption.IsAtValueLimit(-1))
        {
            arrowLeft.sprite = arrowLeftSelectedSprite;
            arrowLeft.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1);
            _changeDirection = -1;
        }
        else
        {
            arrowLeft.sprite = _arrowLeftSprite;
            arrowLeft.rectTransform.localScale = Vector3.one;
        }

        if(Game.Input.GetAxis("Horizontal") > 0.75f && !_activeOption.IsAtValueLimit(1))
        {
            arrowRight.sprite = arrowRightSelectedSprite;
            arrowRight.rectTransform.localScale = new Vector3(1.2f, 1.2f, 1);
            _changeDirection = 1;
        }
        else
        {
            arrowRight.sprite = _arrowRightSprite;
            arrowRight.rectTransform.localScale = Vector3.one;
        }

        // Releasing the stick or reversing it resets the hold, so the next press changes the value
        // at once again.
        if(_lastChangeDirection != 0 && _changeDirection != _lastChangeDirection)
        {
            _firstChangeDone = false;
        }

        if(_changeDirection != 0)
        {
            if(!_firstChangeDone)
            {
                _activeOption.ChangeValue(_changeDirection);
                Refresh();
                _firstChangeDone = true;
                _firstChangeTimestamp = Game.Session.Lifetime();
                _changeTimestamp = Game.Session.Lifetime();
            }
            else
            {
                var firstChangeInterval = Game.Session.Lifetime() - _firstChangeTimestamp;
                var changeInterval = Game.Session.Lifetime() - _changeTimestamp;
                // Example: held right from t=0, the value changes at t=0, then not until t=0.5,
                // and after that at most once per frame and at least 0.025 s apart.
                if(firstChangeInterval >= 0.5f && changeInterval >= 0.025f)
                {
                    _activeOption.ChangeValue(_changeDirection);
                    Refresh();
                    _changeTimestamp = Game.Session.Lifetime();
                }
            }
        }

        _lastChangeDirection = _changeDirection;
    }

    /// <summary>
    /// forceHide hides both arrows even when a row is active; Start, Deactivate and OpenAnimation
    /// use it.
    /// </summary>
    public void Refresh(bool forceHide = false)
    {
        if(_activeOption == null || forceHide)
        {
            arrowLeft.color = ColorUtils.ColorAlpha(arrowLeft.color, 0);
            arrowRight.color = ColorUtils.ColorAlpha(arrowRight.color, 0);
        }
        else
        {
            // An arrow whose direction is at its limit drops to 0.25 alpha instead of
            // disappearing.
            arrowLeft.color = ColorUtils.ColorAlpha(arrowLeft.color, _activeOption.IsAtValueLimit(-1) ? 0.25f : 1f);
            arrowRight.color = ColorUtils.ColorAlpha(arrowRight.color, _activeOption.IsAtValueLimit(1) ? 0.25f : 1f);
            // Only the y position follows the selected row's image; each arrow keeps its own x.
            arrowLeft.rectTransform.anchoredPosition = new Vector2(arrowLeft.rectTransform.anchoredPosition.x, _activeOption.image.rectTransform.anchoredPosition.y);
            arrowRight.rectTransform.anchoredPosition = new Vector2(arrowRight.rectTransform.anchoredPosition.x, _activeOption.image.rectTransform.anchoredPosition.y);
        }
    }

    public void Activate()
    {
        if(_isActive)
        {
            return;
        }

        canvasGroup.interactable = true;

        // options must hold at least one row. An earlier selection is kept, so reopening returns
        // to the last row used.
        if(_activeOption == null)
        {
            _activeOption = options[0];
        }
        // Select runs while _isActive is still false, so the OnSelect it triggers plays no move
        // sound.
        _activeOption.button.Select();
        
        _exiting = false;
        _isActive = true;

        Refresh();
    }

    public void Deactivate()
    {
        if(!_isActive)
        {
            return;
        }

        // Clearing the event system's selection stops the buttons from taking navigation while the
        // panel is closed.
        Game.Session.eventSystem.SetSelectedGameObject(null);

        canvasGroup.interactable = false;
        _isActive = false;
        Refresh(true);
    }

    /// <summary>
    /// Every tween is inserted at time 0 of the caller's sequence: overlay and paper fade over 0.25
    /// s while the paper grows from half height over 0.375 s with an overshoot.
    /// </summary>
    public void OpenAnimation(Sequence sequence)
    {
        Refresh(true);
        // Labels are refreshed first so the panel shows the current saved values as it appears.
        for(var i=0; i<options.Length; i++)
        {
            options[i].Refresh();
        }
        // The overlay takes the camera background's colour at zero alpha and then fades to half
        // alpha.
        overlay.color = ColorUtils.ColorAlpha(Game.Session.gameCamera.camera.backgroundColor, 0f);
        sequence.Insert(0f, overlay.DOColor(ColorUtils.ColorAlpha(overlay.color, 0.5f), 0.25f).SetEase(Ease.Linear));
        sequence.Insert(0, paperCanvasGroup.DOFade(1f, 0.25f).SetEase(Ease.Linear));
        sequence.Insert(0f, paperCanvasGroup.transform.DOScaleY(1f, 0.375f).SetEase(Ease.OutBack));
        Game.Session.Audio.Play(AudioCategory.SOUND, sfxOptionsOpen.clip, sfxOptionsOpen.volume, 0.75f);
    }

    public void CloseAnimation(Sequence sequence)
    {
        // Fades start at 0.125 s and last 0.25 s, so they end at 0.375 s together with the shrink
        // back to half height, the state Start sets up.
        sequence.Insert(0.125f, overlay.DOColor(ColorUtils.ColorAlpha(overlay.color, 0f), 0.25f).SetEase(Ease.Linear));
        sequence.Insert(0.125f, paperCanvasGroup.DOFade(0f, 0.25f).SetEase(Ease.Linear));
        sequence.Insert(0f, paperCanvasGroup.transform.DOScaleY(0.5f, 0.375f).SetEase(Ease.InBack));
        Game.Session.Audio.Play(AudioCategory.SOUND, sfxOptionsClose.clip, sfxOptionsClose.volume, 0.75f);
    }
}
