using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using Assets.Scripts.SpawnerSystem;
using Assets.TestInterfaces.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    static GameManager Manager => GameManager.Instance;

    [Fact]
    public void The_player_speeds_up_steers_and_follows_the_ground()
    {
        var player = Game();
        Run("wait 0.1");
        // The segment runs from 20 units above to 20 units below the player on his Ground layers,
        // so it finds the surface under him.
        Assert.True(Physics.Linecast(player.transform.position + Vector3.up * 20, player.transform.position - Vector3.up * 20, out var ground, player.Ground));
        // RaycastHit.transform is the collider's transform, and the box follows it, so this lifts
        // the ground one unit while ground.point keeps the old height.
        ground.transform.position += Vector3.up;
        Run("wait 2");
        // The old hit height plus the one-unit lift, compared to two decimals, shows the player
        // settled onto the raised ground.
        Assert.Equal(ground.point.y + 1, player.transform.position.y, 2);

        Run("wait 2");
        Assert.InRange(Speed(player), 5.7f, 6.1f);

        // A hold at 900 is expected to turn him toward positive x; the later two-second hold at
        // 100 swings him past straight ahead toward negative x.
        Run("hold 900");
        Run("wait 1");
        Run("release");
        Assert.True(player.transform.forward.x > 0.5f);
        Run("hold 100");
        Run("wait 2");
        Run("release");
        Assert.True(player.transform.forward.x < -0.5f);
    }

    [Fact]
    public void The_world_moves_ahead_and_fills_and_empties_its_spawner_points()
    {
        Menu();
        // These are set before Play so the run uses them: every level fills all ceiling points,
        // and with only the last chance nonzero each roll picks index 3.
        Manager.DifficultyLevels.ForEach(level => level.CeilFillChance = 100);
        Manager.PoolChances = new System.Collections.Generic.List<int> { 0, 0, 0, 100 };
        Run("click PlayButton");
        var player = Find<PlayerController>();
        // With the controller off the player stays put, so positions depend only on time and on
        // the moves made below.
        player.enabled = false;
        Run("wait 4.5");
        Assert.Equal(new[] { -50f, 0, 50 }, PartXs());
        Assert.DoesNotContain(Object.FindObjectsOfType<PartItem>(), item => item.isEnemy);
        Run("wait 1");
        var enemy = Object.FindObjectsOfType<PartItem>().First(item => item.isEnemy);
        var point = enemy.curentSpawnerPoint;
        Assert.Equal(point.transform.position, enemy.transform.position);
        Assert.False(point.isEmpty);

        // A point 41 units behind the player is expected to be freed within 0.1 seconds, with its
        // enemy hidden for reuse.
        point.transform.position = player.transform.position + new Vector3(0, 0, -41);
        Run("wait 0.1");
        Assert.False(enemy.gameObject.activeSelf);
        Assert.True(point.isEmpty);

        // Passing x = 50 is expected to shift the row of parts by 50 within one 0.02-second wait.
        player.transform.position = new Vector3(51, 0, 0);
        Run("wait 0.02");
        Assert.Equal(new[] { 0f, 50, 100 }, PartXs());
    }

    /// <summary>
    /// Several parts can share an x, so the distinct values are sorted before they are compared
    /// with the fixed row.
    /// </summary>
    static float[] PartXs() => Object.FindObjectsOfType<Part>().Select(part => part.transform.position.x).Distinct().OrderBy(x => x).ToArray();

    [Fact]
    public void Bonuses_give_armour_a_speed_boost_and_trap_view()
    {
        var player = Game();
        Run("wait 3");
        var armour = Place("ArmorBonus", 0);
        Run("wait 0.1");
        Assert.False(armour.gameObject.activeSelf);
        Assert.True(Manager.HasArmor);
        player.Damage(player.gameObject);
        Assert.False(Manager.HasArmor);
        Run("wait 1.5");
        Assert.Equal(State.Run, player.CurrentState);

        Run("wait 3");
        Place("AccelBonus", 0);
        Run("wait 2");
        // After two seconds, at least 1.5 seconds of the boost are used and at least 2.5 remain.
        Assert.InRange(Manager._currentAccelTime, 2.5f, Manager.AccelTime - 1.5f);
        Assert.True(Speed(player) > 9);
        Run("wait 5");
        Assert.True(Manager._currentAccelTime <= 0);
        Assert.InRange(Speed(player), 5.7f, 6.5f);

        Place("TrapViewBonus", 0);
        Run("wait 1");
        Assert.True(player.Outline.enabled);
        Run("wait " + Manager.ViewTrapTime);
        Assert.False(player.Outline.enabled);
    }

    [Fact]
    public void Obstacles_fell_the_player_until_quick_taps_and_traps_until_he_rises()
    {
        var player = Game();
        var hint = GameObject.Find("HintText").GetComponent<Text>();
        Run("wait 3");
        var stone = Place("Stone", 1.5f);
        Run("wait 0.1");
        Assert.Equal(State.Fall, player.CurrentState);
        Assert.Equal("Tap quickly to get up!", hint.text);
        Run("wait 1.5");
        Assert.Equal(State.Lie, player.CurrentState);
        Assert.Equal(0, Speed(player));
        // Five taps 0.3 seconds apart are expected to leave him lying; the single 'tap 500 15'
        // command is expected to raise him and clear the hint.
        for (int i = 0; i < 5; i++)
        {
            Run("tap 500");
            Run("wait 0.3");
        }
        Assert.Equal(State.Lie, player.CurrentState);
        Run("tap 500 15");
        Assert.Equal(State.Run, player.CurrentState);
        Assert.Equal("", hint.text);
        stone.gameObject.SetActive(false);

        Run("wait 3");
        var trap = Place("Trap", 1.2f);
        Run("wait 0.1");
        Assert.Equal(State.Fall, player.CurrentState);
        // Hiding the trap frees him: he runs again within 1.2 seconds, with no taps.
        trap.gameObject.SetActive(false);
        Run("wait 1.2");
        Assert.Equal(State.Run, player.CurrentState);

        Run("wait 3");
        Place("Brushwood", 0);
        Run("wait 0.2");
        Assert.InRange(Speed(player), Manager.BrushwoodMaxSpeed, Manager.BrushwoodMaxSpeed + 0.5f);
    }

    [Fact]
    public void The_tree_attacks_once_in_range()
    {
        var player = Game();
        Run("wait 1");
        Place("ArmorBonus", 0);
        // With armour on the player and the tree 8 units ahead, the tree is expected to hold off
        // for half a second, then strike within the next second, costing only the armour.
        Place("CrappyTree", 8);
        Run("wait 0.5");
        Assert.Equal(State.Run, player.CurrentState);
        Run("wait 1");
        Assert.False(Manager.HasArmor);
        Run("wait 1.5");
        Assert.Equal(State.Run, player.CurrentState);
    }

    [Fact]
    public void The_fly_swarm_chases_and_hits_the_player()
    {
        var player = Game();
        Run("wait 1");
        var swarm = Place("Fly", 25).GetComponent<Fly>();
        Run("wait 1");
        Assert.False(swarm.Fly2.gameObject.activeSelf);
        var death = Output(() => Run("wait 3"));
        Assert.Contains("DeathCause: Cause=Fly(Clone)", death);
        Assert.Equal(State.GameOver, player.CurrentState);
        Assert.False(swarm.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void The_monster_attacks_unless_the_player_turns_away(bool turnAway)
    {
        Menu();
        Manager.DifficultyLevels.ForEach(level => level.CeilFillChance = -1);
        Manager.FirstSpawnAfter = 1;
        Run("click PlayButton");
        var player = Find<PlayerController>();
        var monster = Find<DementorTurnAway>().Monster;
        Run("wait 1.1");
        Assert.True(monster.gameObject.activeSelf);
        // forward is a unit vector, so the dot product is the monster's distance ahead along the
        // player's facing, here over 5 units.
        Assert.True(Vector3.Dot(player.transform.forward, monster.position - player.transform.position) > 5);

        if (turnAway)
        {
            Run("hold 900");
            Run("wait 1");
            Assert.False(monster.gameObject.activeSelf);
            Assert.Equal(State.Run, player.CurrentState);
            return;
        }
        // Half a second before TimeToTurnAway he still runs; the attack and the death event come
        // within the next two seconds.
        Run("wait " + (Manager.TimeToTurnAway - 0.5f));
        Assert.Equal(State.Run, player.CurrentState);
        var attack = Output(() => Run("wait 2"));
        Assert.Contains("DeathCause: Cause=Dementor", attack);
        Assert.False(monster.gameObject.activeSelf);
    }

    [Fact]
    public void Death_stops_the_timer_and_keeps_the_longest_time_for_the_menu()
    {
        var player = Game();
        Run("wait 4");
        Assert.Contains("DeathCause", Output(() => player.Damage(player.gameObject)));
        Assert.Equal(State.GameOver, player.CurrentState);
        var timer = GameObject.Find("TimerText").GetComponent<Text>();
        var shown = timer.text;
        Run("wait 1");
        Assert.Equal(shown, timer.text);
        // After GameOverDelay the rating scene shows; declining leads to the menu, where the best
        // time reads just over four seconds.
        Run("wait " + Manager.GameOverDelay);
        Assert.Equal("RateScene", SceneManager.GetActiveScene().name);
        Run("click NoButton");
        Assert.Equal("Best time", GameObject.Find("BestTimeLabel").GetComponent<Text>().text);
        Assert.StartsWith("0:04.", GameObject.Find("BestTime").GetComponent<Text>().text);

        Run("click PlayButton");
        player = Find<PlayerController>();
        Run("wait 2");
        player.Damage(player.gameObject);
        Run("wait " + (Manager.GameOverDelay + 1));
        Run("click NoButton");
        Assert.StartsWith("0:04.", GameObject.Find("BestTime").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("rated")]
    [InlineData("ads")]
    [InlineData("donation")]
    public void Game_over_goes_on_by_rating_and_the_play_time_counters(string counter)
    {
        var player = Game();
        PlayerPrefs.SetInt("hasRated", counter == "rated" ? 1 : 0);
        PlayerPrefs.SetFloat("timePlayedAds", counter == "ads" ? Manager.AdsPlayTime : 0);
        PlayerPrefs.SetFloat("timePlayedDonate", counter == "donation" ? Manager.DonatePlayTime : 0);
        Run("wait 1");
        var output = Output(() =>
        {
            player.Damage(player.gameObject);
            Run("wait " + (Manager.GameOverDelay + 1.5f));
        });

        Assert.Equal(counter == "ads", output.Contains("Advertisement shown"));
        Assert.Equal(counter == "ads" ? "RateScene" : "MenuScene", SceneManager.GetActiveScene().name);
        Assert.Equal(counter == "donation", GameObject.Find("DonationCanvas") != null);
        // Counters that were not reset gained the one second played between SetFloat and death,
        // compared to one decimal; the reached counter is back at zero.
        Assert.Equal(counter == "ads" ? 0 : 1, PlayerPrefs.GetFloat("timePlayedAds"), 1);
        Assert.Equal(counter == "donation" ? 0 : 1, PlayerPrefs.GetFloat("timePlayedDonate"), 1);
    }

    [Fact]
    public void Pause_freezes_time_and_sounds_until_resumed()
    {
        var player = Game();
        Run("wait 1");
        var playing = Object.FindObjectsOfType<AudioSource>().Where(source => source.isPlaying).ToArray();
        Assert.NotEmpty(playing);

        Run("click PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(playing, source => source.isPlaying);
        // With timeScale at 0, the player covers no distance over the half second that Speed
        // waits.
        Assert.Equal(0, Speed(player));

        Run("click ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.All(playing, source => Assert.True(source.isPlaying));
        Assert.True(Speed(player) > 5);
    }

    [Fact]
    public void Fps_label_render_queues_and_component_copy()
    {
        var player = Game();
        Run("wait 1.5");
        // The single GUI label is expected to read 'FPS: ' followed by a number from 45 to 55.
        Assert.InRange(float.Parse(GUI.Drawn.Single().Substring("FPS: ".Length)), 45, 55);
        Assert.Equal(new[] { 3000, 3001 }, GameObject.Find("Sky").GetComponent<Renderer>().sharedMaterials.Select(m => m.renderQueue));

        var cull = player.GetComponent<CustomOcclusionCull>();
        // CopyComponent is expected to carry the field values over to a component on a new object.
        var copy = ComponentHelper.CopyComponent(cull, new GameObject("Copy"));
        Assert.Equal(cull.Dimension, copy.Dimension);
        Assert.Equal(cull.SpawnersLayerMask.value, copy.SpawnersLayerMask.value);
    }
}
