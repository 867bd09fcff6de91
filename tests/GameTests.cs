/*
 * Exercises the game through the console host's Program.Start and reads the results back from
 * engine objects, PlayerPrefs and captured console output. The constructor sends Console to a
 * fresh StringWriter and removes four pref keys. The engine's object list, the prefs and the
 * rewarded-video singleton are static and outlive each test. Press queues a key and steps one
 * frame. Assert.Null on GameObject.Find also passes for an object that is only inactive, since
 * Find returns active objects alone.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps its objects and prefs in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the console host does (Init, then the game scene) and steps frames.
/// </summary>
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Every console line after this, Debug.Log included, lands in log for the ad and rating
        // tests to search.
        Console.SetOut(log);
        foreach (string key in new[] { "launches", "rated", "soundoff", "musicoff" })
        {
            // This changes only the in-memory prefs; other keys loaded earlier from
            // PlayerPrefs.txt stay.
            PlayerPrefs.DeleteKey(key);
        }
    }

    /// <summary>
    /// Throws NullReferenceException when no active object has that name, since Find then returns
    /// null.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Press(KeyCode key)
    {
        // The key counts as down only for this one frame, which clears the set after Update.
        Input.PressKey(key);
        EngineLoop.Frame();
    }

    [Fact]
    public void InitCountsEachLaunchAndLoadsTheGameScene()
    {
        Program.Start();
        Assert.Equal(1, PlayerPrefs.GetInt("launches"));
        Assert.Null(GameObject.Find("Init"));
        Assert.NotNull(GameObject.Find("MyBuilder"));

        Program.Start();
        Assert.Equal(2, PlayerPrefs.GetInt("launches"));
        Assert.Equal(2, GlobalVars.launches);
    }

    [Fact]
    public void RatingPromptComesOnTheSecondAndFourthLaunchUntilRated()
    {
        Program.Start();
        Assert.Null(GameObject.Find("pnl_rate"));
        Program.Start();
        Assert.NotNull(GameObject.Find("pnl_rate"));
        Assert.Null(GameObject.Find("pnl_running"));
        Program.Start();
        Assert.Null(GameObject.Find("pnl_rate"));

        PlayerPrefs.SetInt("rated", 1);
        Program.Start();
        Assert.Null(GameObject.Find("pnl_rate"));
    }

    [Fact]
    public void DismissingOrRatingMarksTheGameRated()
    {
        // With launches preset to 1, this Start is the second launch, the one that brings up the
        // prompt.
        PlayerPrefs.SetInt("launches", 1);
        Program.Start();
        Find<Rating>("Rating").CloseDialog();
        Assert.Null(GameObject.Find("pnl_rate"));
        Assert.NotNull(GameObject.Find("pnl_running"));
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));

        PlayerPrefs.DeleteKey("rated");
        Find<Rating>("Rating").Rate();
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));
        Assert.Contains("URL opened: market://details?id=com.example.blocks", log.ToString());
    }

    [Fact]
    public void TogglesFlipTheButtonSpritesAndThePrefs()
    {
        // A value of 0 still turns music off. The final HasKey checks likewise show that the key's
        // presence is what counts.
        PlayerPrefs.SetInt("musicoff", 0);
        Program.Start();
        Assert.Equal("sound_on", Find<Image>("SoundButton").sprite.name);
        Assert.Equal("music_off", Find<Image>("MusicButton").sprite.name);

        SoundManager sound = Find<SoundManager>("Sound");
        sound.ToggleSound();
        sound.ToggleMusic();
        Assert.Equal("sound_off", Find<Image>("SoundButton").sprite.name);
        Assert.Equal("music_on", Find<Image>("MusicButton").sprite.name);
        Assert.True(PlayerPrefs.HasKey("soundoff"));
        Assert.False(PlayerPrefs.HasKey("musicoff"));
    }

    [Fact]
    public void PlayAndStartMusicPlayTheNamedSourceOnlyWhileOn()
    {
        Program.Start();
        SoundManager.Play("click", 1.5f);
        SoundManager.StartMusic("music");
        Assert.True(Find<AudioSource>("click").isPlaying);
        Assert.Equal(1.5f, Find<AudioSource>("click").pitch);
        Assert.True(Find<AudioSource>("music").isPlaying);

        PlayerPrefs.SetInt("soundoff", 0);
        PlayerPrefs.SetInt("musicoff", 0);
        Program.Start();
        SoundManager.Play("click");
        SoundManager.StartMusic("music");
        Assert.False(Find<AudioSource>("click").isPlaying);
        Assert.False(Find<AudioSource>("music").isPlaying);
    }

    [Fact]
    public void OAndPWriteScreenshotsAndTheCanvasComesBack()
    {
        Program.Start();
        string[] files = { "Blocks_800x600_0_.png", "Blocks_800x600_1_.png", "Blocks_feature.png" };
        // Deleting first means the File.Exists checks pass only for files written in this run.
        Array.ForEach(files, File.Delete);
        Press(KeyCode.O);
        Press(KeyCode.O);
        Press(KeyCode.P);
        // This extra frame gives any coroutine begun by the last press one more resume pass before
        // the files and the Canvas are checked.
        EngineLoop.Frame();
        Assert.All(files, file => Assert.True(File.Exists(file)));
        Assert.NotNull(GameObject.Find("Canvas"));
    }

    [Fact]
    public void AdsLoadAndTheInterstitialIsLoadedAgainAfterClosing()
    {
        Program.Start();
        Admob.instance.ShowInterstitial();
        Admob.instance.ShowInterstitial();
        EngineLoop.Quit();
        string text = log.ToString();
        Assert.Contains("banner shown: test-banner-id", text);
        // Splitting gives three pieces only if the line appears exactly twice. Show prints only
        // when loaded, so the second call found a freshly loaded interstitial.
        Assert.Equal(3, text.Split("interstitial shown: test-interstitial-id").Length);
        Assert.Contains("banner destroyed: test-banner-id", text);
    }

    [Fact]
    public void RewardedVideoIsLoadedAfterStartAndAgainAfterClosing()
    {
        Program.Start();
        RewardBasedVideoAd video = Admob.instance.rewardBasedVideo;
        Assert.True(video.IsLoaded());

        bool rewarded = false;
        EventHandler<Reward> onRewarded = (sender, reward) => rewarded = true;
        video.OnAdRewarded += onRewarded;
        Admob.instance.ShowVideo();
        // The handler is removed because the video ad is a static singleton that later tests
        // reuse.
        video.OnAdRewarded -= onRewarded;
        Assert.True(rewarded);
        // Show clears loaded, so true here means the ad was loaded again after closing.
        Assert.True(video.IsLoaded());
    }

    [Fact]
    public void KeysMoveOnlyTheAimCubeOfTheCurrentStage()
    {
        Program.Start();
        // The three presses take aim1 from (3.5,1.5,2.5) one unit up each axis to (4.5,2.5,3.5),
        // and MyBuilder.aim1 holds that minus a half on each axis.
        Press(KeyCode.PageUp);
        Press(KeyCode.Keypad6);
        Press(KeyCode.Keypad8);
        Assert.Equal(new Vector3(4.5f, 2.5f, 3.5f), GameObject.Find("aim1").transform.position);
        Assert.Equal(new Vector3(4, 2, 3), MyBuilder.instance.aim1);

        MyBuilder.instance.aim_stage = 2;
        // At stage 2, aim2 moves from (6.5,1.5,2.5) down one on each axis to (5.5,0.5,1.5) while
        // aim1 stays put.
        Press(KeyCode.PageDown);
        Press(KeyCode.Keypad4);
        Press(KeyCode.Keypad2);
        Assert.Equal(new Vector3(5.5f, 0.5f, 1.5f), GameObject.Find("aim2").transform.position);
        Assert.Equal(new Vector3(5, 0, 1), MyBuilder.instance.aim2);
        Assert.Equal(new Vector3(4.5f, 2.5f, 3.5f), GameObject.Find("aim1").transform.position);
    }

    [Fact]
    public void MarkerSitsOnTheBlockUnderTheCrosshairOrInEditModeTheMouse()
    {
        Program.Start();
        Transform marker = GameObject.Find("marker").transform;
        // The crosshair ray from (8.5,4.5,0) runs straight along +z and meets the chunk box's
        // front face, z = 10, at (8.5,4.5,10).
        Assert.Equal(new Vector3(8.5f, 4.5f, 10.5f), marker.position);

        MyBuilder.instance.edit_mode = true;
        Input.mousePosition = new Vector3(200, 150, 0);
        EngineLoop.Frame();
        // With a 60° field of view, mouse (200,150) gives the unnormalised direction
        // (-0.385,-0.289,1), which meets z = 10 at about (4.65,1.61,10).
        Assert.Equal(new Vector3(4.5f, 1.5f, 10.5f), marker.position);
        Input.mousePosition = Vector3.zero;
        EngineLoop.Frame();
        // Mouse (0,0) gives (-0.770,-0.577,1): y drops below the box floor at 0 before z reaches
        // 10, so nothing is hit.
        Assert.Equal(Vector3.zero, marker.position);
    }

    [Fact]
    public void EditModeReachesFiveTimesFurtherAndOnlyChunksAreAimedAt()
    {
        Program.Start();
        Transform marker = GameObject.Find("marker").transform;
        // The front face lies 10 units away, beyond a reach of 5, so this frame hits nothing.
        Find<AddDelCubes>("AddDelCubes").ray_length = 5;
        EngineLoop.Frame();
        Assert.Equal(Vector3.zero, marker.position);

        MyBuilder.instance.edit_mode = true;
        Input.mousePosition = new Vector3(400, 300, 0);
        EngineLoop.Frame();
        Assert.Equal(new Vector3(8.5f, 4.5f, 10.5f), marker.position);
        // Only the tag changes and the box collider stays, yet the marker is expected back at
        // zero.
        GameObject.Find("Chunk").tag = "Untagged";
        EngineLoop.Frame();
        Assert.Equal(Vector3.zero, marker.position);
    }

    [Fact]
    public void ChangeParseDataGivesItsSevenFieldsInOrder()
    {
        Change change = new Change(new Vector3(1, 2, 3), new Vector2(4, 5), 6, 7);
        Assert.Equal("1,2,3,4,5,6,7", change.ParseData());
    }
}
