using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens the options panel on "UiStart" and closes it again. The gameplay canvas opens it only
/// while gameplay runs and leads to the title when the panel exits; TitleCanvas shares this code.
/// </summary>
public class GameCanvas : MonoBehaviour
{
    public StatusContainer statusContainer;
    public UiOptionsContainer optionsContainer;
    public string sceneName;

    private bool _uiActive;
    private Sequence _sequence;

    void Update()
    {
        // The panel counts as up from the start of its opening to the end of its closing.
        if(_uiActive)
        {
            return;
        }

        bool title = this is TitleCanvas;
        if(Game.Input.GetButtonDown("UiStart") && (title || Game.Session.gameplayInited))
        {
            _uiActive = true;
            Game.Session.paused = true;
            _sequence = DOTween.Sequence();
            optionsContainer.OpenAnimation(_sequence);
            _sequence.OnComplete(optionsContainer.Activate);
        }
        else if(title && Game.Input.GetButtonDown("UiSelect"))
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    public void DeactivateUi()
    {
        optionsContainer.Deactivate();
        _sequence = DOTween.Sequence();
        optionsContainer.CloseAnimation(_sequence);
        _sequence.OnComplete(DeactivateComplete);
    }

    private void DeactivateComplete()
    {
        _uiActive = false;
        Game.Session.paused = false;
        statusContainer.ShowInputPrompts(null, null, null, null);

        if(optionsContainer.exiting)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
