using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using Assets.TestInterfaces.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void Play_shows_loading_and_a_hint_then_loads_the_game()
    {
        Menu();
        Run("wait 0.3");
        // Zeroed before Play so the last assert can show that starting the game restores it to
        // TapRiseCoef.
        GameManager.Instance.curTapRiseCoef = 0;
        var play = GameObject.Find("PlayButton");
        var loading = GameObject.Find("LoadingText").GetComponent<Text>();

        // onClick is invoked directly with no wait in between, so both presses happen before the
        // scene loads; the second press is expected to start fading the loading text.
        play.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Loading...", loading.text);
        Assert.NotEqual("", GameObject.Find("HintText").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("OptionsButton"));
        Assert.Null(GameObject.Find("BestTime"));
        Assert.False(play.GetComponent<Image>().enabled);

        play.GetComponent<Button>().onClick.Invoke();
        Assert.True(loading.color.a < 1);

        Run("wait 0.02");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.Instance.TapRiseCoef, GameManager.Instance.curTapRiseCoef);
    }

    [Fact]
    public void Options_and_donation_open_after_their_animation_and_close_with_back()
    {
        Menu();
        foreach (var (button, canvas, back) in new[] { ("OptionsButton", "OptionsCanvas", "OptionsBackButton"), ("DonationButton", "DonationCanvas", "DonationBackButton") })
        {
            Run("click " + button);
            // The target canvas is expected to appear between 0.8 and 1 second after the click,
            // with the menu canvas already gone at 0.8.
            Run("wait 0.8");
            Assert.Null(GameObject.Find("MenuCanvas"));
            Assert.Null(GameObject.Find(canvas));
            Run("wait 0.2");
            Assert.NotNull(GameObject.Find(canvas));

            Run("click " + back);
            Run("wait 1");
            Assert.Null(GameObject.Find(canvas));
            Assert.NotNull(GameObject.Find("MenuCanvas"));
        }
    }

    [Fact]
    public void Options_set_the_volumes_and_the_brightness()
    {
        Menu();
        var music = AudioManager.Instance.gameObject;
        // Starts a looping track on the manager's object so the volume change can be checked on a
        // source that keeps playing.
        AudioManager.Instance.TrackLoopClip("horror_intro_2", music, true);
        var loop = music.GetComponent<AudioSource>();
        Run("click OptionsButton");
        Run("wait 1");
        Assert.Equal(0.5f, RenderSettings.ambientLight.r);
        var backSound = GameObject.Find("OptionsBackButton").GetComponent<AudioSource>();

        // One scrollbar sets both the sound and the music volume, and the running loop takes the
        // new volume without stopping.
        Run("scroll VolumeScroll 0.25");
        Assert.Equal(0.25f, AudioManager.Instance.SoundVolume);
        Assert.Equal(0.25f, AudioManager.Instance.MusicVolume);
        Assert.True(loop.isPlaying);
        Assert.Equal(0.25f, loop.volume);
        Run("scroll BrightnessScroll 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Brightness"));
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), RenderSettings.ambientLight);

        Run("click OptionsBackButton");
        Assert.Equal("button_sound", backSound.clip.name);
        Assert.Equal(0.25f, backSound.volume);
    }

    [Fact]
    public void Disabling_ads_changes_the_status_and_stops_later_ads()
    {
        Menu();
        Run("click DonationButton");
        Run("wait 1");
        Assert.Equal("Any donation will disable all advertisements.", GameObject.Find("DonationStatus").GetComponent<Text>().text);

        Run("click DisableAdsButton");
        Assert.Equal("Advertisments disabled.", GameObject.Find("DonationStatus").GetComponent<Text>().text);
        Assert.Equal("", Output(AdsManager.Instance.CallAdsShow));
    }

    [Theory]
    [InlineData("DisableAnalyticsButton", false)]
    [InlineData("EnableAnalyticsButton", true)]
    public void First_run_asks_for_analytics_consent(string answer, bool sent)
    {
        Menu();
        Assert.NotNull(GameObject.Find("DisclaimerModal"));
        Run("click " + answer);
        Assert.Null(GameObject.Find("DisclaimerModal"));

        Run("click PlayButton");
        Run("wait 0.1");
        var player = Find<PlayerController>();
        var output = Output(() => player.Damage(player.gameObject));
        // The death event is printed only if analytics were allowed.
        Assert.Equal(sent, output.Contains("DeathCause"));
    }

    [Fact]
    public void The_menu_keeps_its_first_managers_when_it_loads_again()
    {
        Menu();
        var first = GameManager.Instance;
        Run("click PlayButton");
        Run("click PauseButton");
        Run("click MenuButton");

        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // Returning to the menu must keep the first managers as the only instances and must not
        // ask for consent again.
        Assert.Same(first, GameManager.Instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
        Assert.Null(GameObject.Find("DisclaimerModal"));
    }
}
