using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using ZENDARIX;
using ZENDARIX.Logic;
using ZENDARIX.Visual;

// The stand-ins are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example afresh in the lobby and drives it with the example's commands.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Command.commands?.Clear();
        Command.currentCommand = null;
        UniqueIDHolder.allHolders.Clear();
        Program.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    protected static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform found = Engine.ActiveObjects().First(go => go.name == names[0]).transform;
        foreach (string name in names.Skip(1)) found = found.Find(name);
        return found.gameObject;
    }

    protected static string Text(string path) => Find(path).GetComponent<TextMeshProUGUI>().text;

    protected static void StartGame(params string[] others)
    {
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked");
        foreach (string other in others) Run("join " + other);
        Run("click ConnectionManager OnReadyButtonClicked", "click ConnectionManager OnStartGameButtonClicked", "wait 6");
    }

    protected static Kommun Me => GameMaster.instance.logic.AllKommuner[1];

    protected static CardVisual Visual(int id) => UniqueIDHolder.allHolders[id].GetComponent<CardVisual>();

    /// <summary>Puts the asset on top of the deck and draws it with the draw button.</summary>
    protected static int Draw(string asset)
    {
        Me.deck.cards.Insert(0, CardAsset.CardNameDatabase[asset]);
        Me.hasDrawn = false;
        Run("click KommunBot OnDrawButtonClicked", "wait 2.5");
        return Me.hand.cards.Last().UniqueID;
    }

    protected static void Drag(int id, int target) => Run("drag " + id + " " + target, "wait 4.5");

    protected static int PlatsID(string name) => Find("KommunBot/Platser/" + name).GetComponent<UniqueIDHolder>().UniqueID;
}
