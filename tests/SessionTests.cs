/*
 * Drives the static session through Host: each test starts from a quit, then loads or presses its
 * way between the title and gameplay scenes and checks which session stages are up. The
 * GameSessionHook found after a start is kept as the owner, and later assertions compare its
 * references with those on Game.Session.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SessionTests
{
    [Fact]
    public void TitleStartKeepsItsOwnerAcrossLoadsWithoutGameplay()
    {
        Host.Start(Scenes.Title);
        GameSessionHook owner = GameObject.FindObjectOfType<GameSessionHook>();
        // Renamed so that the later lookup for an object named Session cannot match the owner
        // itself.
        owner.name = "Owner";

        SceneManager.LoadScene(Scenes.Title);
        Host.Run(2);

        // Unity overloads == for destroyed objects, so this comparison shows the owner survived
        // the reload, which Assert.NotNull would not see.
        Assert.True(owner != null);
        Assert.Null(GameObject.Find("Session"));
        Assert.True(Game.Session.inited);
        Assert.False(Game.Session.gameplayInited);
        Assert.Same(owner.gameCamera, Game.Session.gameCamera);
    }

    [Fact]
    public void SelectOnTheTitleStartsGameplayWithTheSpawnedPlayer()
    {
        Host.Start(Scenes.Title);
        GameSessionHook owner = GameObject.FindObjectOfType<GameSessionHook>();
        owner.name = "Owner";

        Host.Press("UiSelect");

        Assert.Equal(Scenes.Meadow, Host.Scene);
        Assert.True(Game.Session.gameplayInited);
        Assert.Null(GameObject.Find("Session"));
        Assert.Same(owner.playerCharacterDefinition, Game.Session.playerAvatar.character.definition);
        // The avatar's character is built from the prefab rather than being the prefab itself.
        Assert.NotSame(owner.playerCharacterDefinition.characterPrefab, Game.Session.playerAvatar.character);
        Assert.Same(Game.Session.playerAvatar, GameObject.FindObjectOfType<PlayerAvatar>());
    }

    [Fact]
    public void StartingInAGameplaySceneStartsGameplay()
    {
        Host.Start(Scenes.Cave);

        Assert.True(Game.Session.gameplayInited);
        Assert.True(Game.Session.playerAvatar != null);
        Assert.Equal("World", Game.Session.World.current.name);
    }

    [Fact]
    public void ExitGameFromTheOptionsEndsGameplayOnTheTitle()
    {
        Host.Start(Scenes.Meadow);
        PlayerAvatar player = Game.Session.playerAvatar;

        Host.Press("UiStart");
        Assert.Equal("EXIT GAME", Game.Session.gameCanvas.statusContainer.altLabel.text);
        Host.Press("UiAltInteract");

        Assert.Equal(Scenes.Title, Host.Scene);
        Assert.False(Game.Session.gameplayInited);
        Assert.False(Game.Session.paused);
        // Only the overloaded == shows that the meadow's avatar was destroyed by the return to the
        // title.
        Assert.True(player == null);
        Assert.True(Game.Session.inited);
    }

    [Fact]
    public void OnlyQuittingTearsTheSessionDownAndFocusIsTracked()
    {
        Host.Start(Scenes.Meadow);
        GameSessionHook owner = GameObject.FindObjectOfType<GameSessionHook>();

        // SendMessage calls the hook's focus callback directly, as the engine would.
        owner.gameObject.SendMessage("OnApplicationFocus", false);
        Assert.True(owner.unfocused);
        owner.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.False(owner.unfocused);

        EngineHost.Quit();
        Assert.False(Game.Session.inited);
        Assert.False(Game.Session.gameplayInited);
    }
}
