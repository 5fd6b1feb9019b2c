using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using Xunit;

// The engine stand-in is one player: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through its commands, as a player would.</summary>
static class Play
{
    public static string Run(string command) => Session.Run(command);

    public static void Menu()
    {
        Session.Start();
        InputControl.HoldedSide = 0;
    }

    /// <summary>Starts a run from the menu. A quiet run gets no items and no monster but those the test brings.</summary>
    public static PlayerController Game(bool quiet = true)
    {
        Menu();
        if (quiet)
        {
            GameManager.Instance.DifficultyLevels.ForEach(level => level.CeilFillChance = -1);
            GameManager.Instance.FirstSpawnAfter = 1000;
        }
        Run("click PlayButton");
        return Find<PlayerController>();
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>An unused item of the pools, put that far ahead of the player.</summary>
    public static PartItem Place(string name, float ahead)
    {
        var player = Find<PlayerController>().transform;
        var item = PartSpawner.Instance.PoolsOfParts.SelectMany(pool => pool.Items).First(i => i.name == name + "(Clone)" && !i.gameObject.activeSelf);
        item.transform.position = player.position + player.forward * ahead;
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>The player's speed over the next half second.</summary>
    public static float Speed(PlayerController player)
    {
        var start = player.transform.position;
        Run("wait 0.5");
        return Vector3.Distance(start, player.transform.position) * 2;
    }

    /// <summary>What the action printed: the ad and analytics stand-ins print what they are given.</summary>
    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
