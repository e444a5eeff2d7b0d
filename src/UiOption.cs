/*
 * Shows and adjusts one setting of the options menu, picked by optionType: music volume, sound
 * volume, resolution index or window mode, each read from and written to
 * Game.Persistence.saveData. Start builds the text list for the two list-based types, so it must
 * run before Refresh or ChangeValue touch those types. ChangeValue steps the saved value and calls
 * Refresh to rewrite the label. IsAtValueLimit is also used by UiOptionsContainer to dim its
 * arrows and to ignore held input at an end. OnSelect reports this row to the container so the
 * arrows move to it.
 */
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiOption : MonoBehaviour, ISelectHandler
{
    public UiOptionsContainer container;
    public UiOptionType optionType;
    public Image image;
    public Button button;
    public Text label;
    
    /// <summary>
    /// Filled only for RESOLUTION and FULLSCREEN; it stays null for the two volume types, which
    /// never index it.
    /// </summary>
    private List<string> _optionTexts;

    private void Start()
    {
        switch(optionType)
        {
            case UiOptionType.RESOLUTION:
                _optionTexts = Game.Session.gameCamera.GetScreenResolutionOptions();
                break;
            case UiOptionType.FULLSCREEN:
                // windowMode 0 shows the first entry and 1 the second, so this list also sets the
                // range of windowMode to 0..1.
                _optionTexts = new List<string> { "Nah", "Sure" };
                break;
        }
    }

    public void Refresh()
    {
        switch(optionType)
        {
            case UiOptionType.MUSIC:
                // Volume is stored as 0..1 and shown as a rounded percentage, e.g. 0.51 becomes
                // "51%".
                label.text = Mathf.RoundToInt(Game.Persistence.saveData.musicVol * 100f) + "%";
                Game.Session.Audio.Refresh();
                break;
            case UiOptionType.SOUND:
                label.text = Mathf.RoundToInt(Game.Persistence.saveData.soundVol * 100f) + "%";
                Game.Session.Audio.Refresh();
                break;
            case UiOptionType.RESOLUTION:
                label.text = _optionTexts[Game.Persistence.saveData.resolutionIndex];
                Game.Session.gameCamera.Refresh();
                break;
            case UiOptionType.FULLSCREEN:
                label.text = _optionTexts[Game.Persistence.saveData.windowMode];
                Game.Session.gameCamera.Refresh();
                break;
        }
    }

    /// <summary>
    /// direction is expected to be -1 or 1; each call moves a volume by 0.01 or a list index by one
    /// entry.
    /// </summary>
    public void ChangeValue(int direction)
    {
        // Returning here also skips the change sound, so pressing against an end makes no noise.
        if(IsAtValueLimit(direction))
        {
            return;
        }
        switch(optionType)
        {
            case UiOptionType.MUSIC:
                // Example: musicVol 0.5 with direction 1 becomes 0.51; the clamp keeps it inside
                // 0..1.
                Game.Persistence.saveData.musicVol = Mathf.Clamp(Game.Persistence.saveData.musicVol + direction / 100.0f, 0, 1);
                break;
            case UiOptionType.SOUND:
                Game.Persistence.saveData.soundVol = Mathf.Clamp(Game.Persistence.saveData.soundVol + direction / 100.0f, 0, 1);
                break;
            case UiOptionType.RESOLUTION:
                Game.Persistence.saveData.resolutionIndex = Mathf.Clamp(Game.Persistence.saveData.resolutionIndex + direction, 0, _optionTexts.Count -1);
                break;
            case UiOptionType.FULLSCREEN:
                Game.Persistence.saveData.windowMode = Mathf.Clamp(Game.Persistence.saveData.windowMode + direction, 0, _optionTexts.Count -1);
                break;
        }
        Refresh();
        Game.Session.Audio.Play(AudioCategory.SOUND, container.sfxChangeOption.clip, container.sfxChangeOption.volume);
    }

    /// <summary>
    /// Any direction that is not negative counts as upward. An unlisted option type returns true,
    /// so it can never be changed and both its arrows show dimmed.
    /// </summary>
    public bool IsAtValueLimit(int direction)
    {
        switch(optionType)
        {
            case UiOptionType.MUSIC:
                return direction < 0 ? Game.Persistence.saveData.musicVol <= 0 : Game.Persistence.saveData.musicVol >= 1;
            case UiOptionType.SOUND:
                return direction < 0 ? Game.Persistence.saveData.soundVol <= 0 : Game.Persistence.saveData.soundVol >= 1;
            case UiOptionType.RESOLUTION:
                return direction < 0 ? Game.Persistence.saveData.resolutionIndex <= 0 : Game.Persistence.saveData.resolutionIndex >= _optionTexts.Count -1;
            case UiOptionType.FULLSCREEN:
                return direction < 0 ? Game.Persistence.saveData.windowMode <= 0 : Game.Persistence.saveData.windowMode >= _optionTexts.Count -1;
        }
        return true;
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Remembering this row first lets the container's Refresh line the arrows up with it and
        // set their brightness from its limits.
        container.activeOption = this;
        container.Refresh();
        // Activate selects its button before setting isActive, so the row picked on opening makes
        // no move sound; only later navigation does.
        if(container.isActive)
        {
            Game.Session.Audio.Play(AudioCategory.SOUND, container.sfxMoveOption.clip, container.sfxMoveOption.volume);
        }
    }
}
