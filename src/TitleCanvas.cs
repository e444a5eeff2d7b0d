/// <summary>
/// The title scene's canvas: it opens the options like GameCanvas, and "UiSelect" starts the game.
/// </summary>
public class TitleCanvas : GameCanvas
{
    private void Awake()
    {
        Game.Session.titleCanvas = this;
    }
}
