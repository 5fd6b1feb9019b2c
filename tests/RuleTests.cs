/*
 * Checks single rules of the game's managers: pool growth, the mapping of a roll from 0 to 99 onto
 * item indexes, and difficulty levels switching by time played.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Managers;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void A_pool_grows_when_every_item_is_in_use()
    {
        Game();
        var pool = PartSpawner.Instance.PoolsOfParts[1];
        // With every item active, GetNextInvisible must add a new hidden item to the end of the
        // pool.
        pool.Items.ForEach(item => item.gameObject.SetActive(true));
        var count = pool.Items.Count;

        var next = pool.GetNextInvisible();
        Assert.Equal(count + 1, pool.Items.Count);
        Assert.Same(pool.Items.Last(), next);
        Assert.False(next.gameObject.activeSelf);
    }

    [Fact]
    public void Item_index_covers_the_whole_roll()
    {
        Menu();
        var manager = GameManager.Instance;
        Assert.Equal(0, manager.GetItemIndex(0));
        Assert.Equal(0, manager.GetItemIndex(manager.PoolChances[0] - 1));
        Assert.Equal(1, manager.GetItemIndex(manager.PoolChances[0]));
        Assert.Equal(manager.PoolChances.Count - 1, manager.GetItemIndex(99));
    }

    [Fact]
    public void The_difficulty_level_follows_the_time_in_game()
    {
        Menu();
        var levels = GameManager.Instance.DifficultyLevels;
        // Level 0 ends and level 1 starts at 2 seconds, so the level reads 0 after 1 second and 1
        // after 4 seconds.
        levels[0].endTime = levels[1].startTime = 2;
        Run("click PlayButton");
        Run("wait 1");
        Assert.Equal(0, GameManager.Instance.CurrentDifficulty);
        Run("wait 3");
        Assert.Equal(1, GameManager.Instance.CurrentDifficulty);
    }
}
