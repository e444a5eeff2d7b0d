/*
 * Checks the pause options panel, its audio cues and the game camera, all by pressed actions and
 * Host frames. Row finds an option by casting its type to an index, and SoundsPlaying counts the
 * sources on the camera's parent playing a clip of a given name, which is how the open, move and
 * change cues are seen.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class UiTests
{
    static UiOption Row(GameCanvas canvas, UiOptionType type)
    {
        // Relies on the options list being in the same order as the UiOptionType values.
        return canvas.optionsContainer.options[(int)type];
    }

    static int SoundsPlaying(string clipName)
    {
        return Game.Session.gameCamera.transform.parent.GetComponents<AudioSource>().Count(s => s.isPlaying && s.clip.name == clipName);
    }

    [Fact]
    public void TheOptionsPanelChangesTheMusicVolume()
    {
        Host.Start(Scenes.Meadow);
        AudioLink music = Game.Session.Audio.Play(AudioCategory.MUSIC, AudioClip.Create("song", 60, 1, 1, false), 1f, 1f, true);

        Host.Press("UiStart");
        Assert.True(Game.Session.paused);
        Assert.Equal(1, SoundsPlaying("open"));
        Row(Game.Session.gameCanvas, UiOptionType.MUSIC).button.Select();
        Assert.Equal(1, SoundsPlaying("move"));
        // Holding right for 30 frames moves the selected music row one 0.01 step: the label reads
        // 51%, the playing music follows at 0.51, and the paused player does not move.
        Game.Input.SetAxis("Horizontal", 1);
        Host.Run(30);
        Game.Input.SetAxis("Horizontal", 0);
        Host.Run(1);

        Assert.Equal("51%", Row(Game.Session.gameCanvas, UiOptionType.MUSIC).label.text);
        Assert.Equal(0.51f, music.audioSource.volume, 3);
        Assert.Equal(0f, Host.Player.position.x);
        Host.Press("UiCancel");
        Assert.False(Game.Session.paused);
        Assert.Null(Game.Session.gameCanvas.statusContainer.startLabel.text);
        Assert.Equal(Scenes.Meadow, Host.Scene);
    }

    [Fact]
    public void HoldingRepeatsAfterHalfASecondAndStopsAtTheLimit()
    {
        Host.Start(Scenes.Meadow);
        Host.Press("UiStart");
        Game.Persistence.saveData.musicVol = 0.9f;

        Game.Input.SetAxis("Horizontal", 1);
        // Worked steps: the first 30 held frames give one step (0.91), the next 10 give five more
        // (0.96), and 20 more would pass 1 but the value stops there, with the right arrow faded
        // to alpha 0.25.
        Host.Run(30);
        Assert.Equal(0.91f, Game.Persistence.saveData.musicVol, 3);
        Host.Run(10);
        Assert.Equal(0.96f, Game.Persistence.saveData.musicVol, 3);
        Host.Run(20);
        Assert.Equal(1f, Game.Persistence.saveData.musicVol);
        Assert.Equal(0.25f, Game.Session.gameCanvas.optionsContainer.arrowRight.color.a);

        Game.Input.SetAxis("Horizontal", 0);
        // After release and a wait, a short press at the limit changes nothing and plays no change
        // sound.
        Host.Run(60);
        Game.Input.SetAxis("Horizontal", 1);
        Host.Run(2);
        Game.Input.SetAxis("Horizontal", 0);
        Assert.Equal(1f, Game.Persistence.saveData.musicVol);
        Assert.Equal(0, SoundsPlaying("change"));
    }

    [Fact]
    public void TheTitlesOptionsCloseWithoutAnExit()
    {
        Host.Start(Scenes.Title);
        Host.Press("UiStart");
        Assert.Equal("CLOSE", Game.Session.titleCanvas.statusContainer.startLabel.text);
        Assert.False(Game.Session.gameCanvas.optionsContainer.isActive);

        // On the title alt-interact does not exit: the panel stays paused until select closes it.
        Host.Press("UiAltInteract");
        Assert.True(Game.Session.paused);
        Host.Press("UiSelect");

        Assert.False(Game.Session.paused);
        Assert.Equal(Scenes.Title, Host.Scene);
    }

    [Fact]
    public void TheCameraListsResolutionsBelowTheDisplayAndFollowsThePlayer()
    {
        Host.Start(Scenes.Meadow);
        GameCamera camera = Game.Session.gameCamera;

        // With a 1920 x 1080 display only the 16:9 sizes below it are listed, and the saved index
        // 4 picks the last, 1600 x 900.
        Assert.Equal(new[] { "1024 x 576", "1152 x 648", "1280 x 720", "1366 x 768", "1600 x 900" }, camera.GetScreenResolutionOptions());
        Assert.Equal(4, Game.Persistence.saveData.resolutionIndex);
        Assert.False(Screen.fullScreen);

        Host.Player.position = new Vector3(2, 1, 0);
        Host.Run(1);
        // Following keeps the player's x and sits 6 below its y: player (2, 1) puts the camera at
        // (2, -5).
        Assert.Equal(-5f, camera.transform.position.y, 3);
        Assert.Equal(2f, camera.transform.position.x, 3);
    }

    [Fact]
    public void FullscreenBoxesTheImageUnlessTheRatioIsEnforced()
    {
        Host.Start(Scenes.Meadow, 2560, 1080);
        GameCamera camera = Game.Session.gameCamera;
        int forced = 0;
        camera.WindowModeForceChangedEvent += () => forced++;

        Game.Persistence.saveData.windowMode = 1;
        Host.Run(1);
        Assert.Equal(1, forced);
        Assert.True(Screen.fullScreen);
        // A 16:9 image on a 2560 x 1080 display is 1920 wide: 1920 / 2560 = 0.75 of the width,
        // leaving 0.125 on each side.
        Assert.Equal(0.125f, camera.camera.rect.x, 3);
        Assert.Equal(0.75f, camera.camera.rect.width, 3);
        Game.Persistence.saveData.windowMode = 0;
        Host.Run(1);
        Assert.Equal(2, forced);
        Assert.False(Screen.fullScreen);

        Game.Persistence.saveData.windowMode = 1;
        Game.Persistence.saveData.enforceRatio = true;
        camera.Refresh();
        Assert.Equal(1f, camera.camera.rect.width);

        Host.Start(Scenes.Meadow, 1920, 1200);
        Game.Persistence.saveData.windowMode = 1;
        Game.Session.gameCamera.Refresh();
        Assert.Equal(5, Game.Session.gameCamera.GetScreenResolutionOptions().Count);
        // On 1920 x 1200 the 16:9 image is 1080 high: 1080 / 1200 = 0.9, leaving 0.05 above and
        // below.
        Assert.Equal(0.05f, Game.Session.gameCamera.camera.rect.y, 3);
        Assert.Equal(0.9f, Game.Session.gameCamera.camera.rect.height, 3);
    }

    [Fact]
    public void TweenedMovesPauseFollowingAndShakesReturn()
    {
        Host.Start(Scenes.Meadow);
        GameCamera camera = Game.Session.gameCamera;

        // A half-second shake moves the camera, then returns it to (0, -6) once finished.
        camera.ShakeCamera(0.5f, 1f, true);
        Host.Run(10);
        Assert.NotEqual(0f, camera.transform.position.x);
        Host.Run(25);
        Assert.False(camera.isAnimating);
        Assert.Equal(0f, camera.transform.position.x, 3);
        Assert.Equal(-6f, camera.transform.position.y, 3);

        camera.SetCameraTarget(new Vector2(6, 0), 1f);
        Host.Run(30);
        Assert.True(camera.isAnimating);
        Assert.InRange(camera.transform.position.x, 1f, 5f);
        // After the one-second move ends, the camera stays on its target instead of following the
        // player.
        Host.Run(31);
        Assert.False(camera.isAnimating);
        Host.Player.position = new Vector3(1, 0, 0);
        Host.Run(1);
        Assert.Equal(6f, camera.transform.position.x, 3);

        // A negative duration keeps the shake running; targeting a transform stops it at once, and
        // the next frame places the camera at (0, -3).
        camera.ShakeCamera(-1f, 1f, false);
        Host.Run(700);
        Assert.True(camera.isAnimating);
        camera.SetCameraTarget(GameObject.Find("ToCave").transform);
        Assert.False(camera.isAnimating);
        Host.Run(1);
        Assert.Equal(0f, camera.transform.position.x, 3);
        Assert.Equal(-3f, camera.transform.position.y, 3);
    }
}
