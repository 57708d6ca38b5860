/*
 * Tests the game-rule layer without the lobby UI: the card and attribute databases, deck drawing,
 * free lots on an area, unique ID lookup, stat names, board setup per kommun, turn order and what
 * happens at the start of a turn. The constructor loads the databases before each test, and
 * NewGame builds a room of up to three players, a GameMaster with the Startlek deck and a fresh
 * GameLogic. InHand puts a card built from a named asset into a kommun's hand so it can then be
 * played to a plats or an area.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using ZENDARIX;
using ZENDARIX.Logic;

public class LogicTests : GameTest
{
    static CardAsset Asset(string name) => CardAsset.CardNameDatabase[name];

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test; the ID database is
    /// filled after the name database, and the first test expects both to share the same asset
    /// objects.
    /// </summary>
    public LogicTests()
    {
        var data = new DataInitializer();
        data.InitializeAttributeDictionary();
        data.InitializeCardNameDatabase();
        data.InitializeCardIDDatabase();
    }

    /// <summary>
    /// The room and the other players must exist before GameLogic is built; AllKommuner is then
    /// keyed by actor number, 1 for the local player and 2 and up for each name passed.
    /// </summary>
    static GameLogic NewGame(params string[] others)
    {
        PhotonNetwork.CreateRoom("Rum", new RoomOptions { MaxPlayers = 3 });
        foreach (string other in others) PhotonNetwork.AddOtherPlayer(other);
        GameMaster master = new GameObject("GameMaster").AddComponent<GameMaster>();
        master.TempDeckData = Resources.Load<DeckData>("ScriptableObjects/Logic/Card/Decks/Startlek");
        return master.logic = new GameLogic();
    }

    /// <summary>
    /// The card is owned by the kommun's actor number and is only placed in its hand, not on the
    /// board.
    /// </summary>
    static Card InHand(Kommun k, string asset)
    {
        var card = new Card(Asset(asset), k.ActorNr);
        k.hand.AddCard(card);
        return card;
    }

    [Fact]
    public void TheDataFillsTheDatabasesWithSharedAttributesSubclassesAndRules()
    {
        // Eight attributes, and the ID database holds exactly IDs 1 to 5.
        Assert.Equal(8, Attribute.allAttributes.Count);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, CardAsset.CardIDDatabase.Keys.OrderBy(id => id));
        Assert.Same(Asset("Centrum"), CardAsset.CardIDDatabase[1]);
        // Attribute keys are shared by reference with the global attribute table, not copied per
        // card.
        Assert.Contains(Asset("Centrum").Attributes.Keys, a => ReferenceEquals(a, Attribute.allAttributes["Tomter"]));
        Assert.IsType<Område>(Asset("Skogsbacken").Base_Class);
        Assert.IsType<Byggnad>(Asset("Fabrik").Base_Class);
        Assert.All(CardAsset.CardIDDatabase.Values, a => Assert.NotEmpty(a.Subclasses));
        Assert.Equal("Ökar attraktiviteten med ett i området där byggnaden byggs.", Asset("Lekplats").rules.Single().Description());
    }

    [Fact]
    public void DrawTakesTheTopAndShuffleKeepsTheCards()
    {
        // Shuffle must keep the same cards, compared after sorting by IDnr, and Draw removes and
        // returns the first card, giving null once the list is empty.
        var deck = new Deck();
        deck.LoadDeckData(Resources.Load<DeckData>("ScriptableObjects/Logic/Card/Decks/Startlek"));
        List<CardAsset> before = deck.cards.ToList();
        deck.Shuffle();
        Assert.Equal(before.OrderBy(a => a.IDnr), deck.cards.OrderBy(a => a.IDnr));

        List<CardAsset> shuffled = deck.cards.ToList();
        Assert.Same(shuffled[0], deck.Draw());
        Assert.Equal(shuffled.Skip(1), deck.cards);

        deck.cards.Clear();
        Assert.Null(deck.Draw());
    }

    [Fact]
    public void LedigaTomterIsTomterLessWhatTheAttachedCardsClaim()
    {
        // Reset makes IDs predictable; Centrum offers 4 free lots, and after Hyreshus and Lekplats
        // are attached only 1 is left.
        UniqueIDFactory.Reset();
        var area = new Card(Asset("Centrum"), 1);
        Assert.Equal(4, area.LedigaTomter());
        area.PlayACardHere(new Card(Asset("Hyreshus"), 1));
        area.PlayACardHere(new Card(Asset("Lekplats"), 1));
        Assert.Equal(1, area.LedigaTomter());
    }

    [Fact]
    public void IdsCountFromOneAndAreLookedUpByKind()
    {
        // Cards and platser share one counter starting at 1; a lookup returns null when the ID
        // belongs to the other kind or was never given out.
        UniqueIDFactory.Reset();
        var card = new Card(Asset("Centrum"), 1);
        var plats = new Plats(Plats.PlatsNamn.C, null);
        plats.uniqueID = UniqueIDFactory.AssignID(plats);
        Assert.Equal(new[] { 1, 2 }, new[] { card.UniqueID, plats.uniqueID });
        Assert.Same(card, UniqueIDFactory.GetCard(1));
        Assert.Same(plats, UniqueIDFactory.GetPlats(2));
        Assert.Null(UniqueIDFactory.GetCard(2));
        Assert.Null(UniqueIDFactory.GetPlats(1));
        Assert.Null(UniqueIDFactory.GetCard(3));

        // Assigning an ID that is already taken replaces the earlier holder in allHolders.
        UniqueIDHolder first = new GameObject("A").AddComponent<UniqueIDHolder>(), second = new GameObject("B").AddComponent<UniqueIDHolder>();
        first.AssignID(7);
        second.AssignID(7);
        Assert.Same(second, UniqueIDHolder.allHolders[7]);
    }

    [Fact]
    public void GetStatsMatchesTheExactNameElseNoValue()
    {
        // The match is case-sensitive: a lowercase spelling or an unknown name yields NoValue.
        Assert.Equal(Kommun.Stats.Överskott, Kommun.GetStats("Överskott"));
        Assert.Equal(Kommun.Stats.NoValue, Kommun.GetStats("överskott"));
        Assert.Equal(Kommun.Stats.NoValue, Kommun.GetStats("Skatt"));
    }

    [Fact]
    public void EachKommunGetsElevenLinkedPlatserAndTurnNrCountsRounds()
    {
        // Platser are numbered in kommun order, 11 each: kommun 1 gets 1 to 11 and kommun 2 gets
        // 12 to 22.
        GameLogic logic = NewGame("Bob", "Eva");
        Kommun first = logic.AllKommuner[1];
        Assert.Equal(Enumerable.Range(1, 11), first.allaPlatser.Select(p => p.uniqueID));
        Assert.Equal(Enumerable.Range(12, 11), logic.AllKommuner[2].allaPlatser.Select(p => p.uniqueID));
        string Neighbours(int i) => string.Join(",", first.allaPlatser[i].angränsande.Select(p => p.platsNamn));
        Assert.Equal("N,W,E,S", Neighbours(4));
        Assert.Equal("NW,C,SW,FW", Neighbours(3));
        Assert.Equal("W", Neighbours(9));
        Assert.Equal("E", Neighbours(10));

        // turnNr is private and is read by reflection; the turn passes from actor 1 to 2 to 3, and
        // returning to 1 raises it to 2.
        FieldInfo turnNr = typeof(GameLogic).GetField("turnNr", BindingFlags.NonPublic | BindingFlags.Instance);
        logic.StartGame();
        var seen = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            seen.Add(logic.currentTurn.ActorNr + ":" + turnNr.GetValue(logic));
            logic.EndTurn();
        }
        Assert.Equal(new[] { "1:1", "2:1", "3:1", "1:2" }, seen);
    }

    [Fact]
    public void ResidentsGoToTheMostAttractiveAreaAndWorkersToNeighboursSurplus()
    {
        // A single kommun is set up directly as the current turn; the second Skogsbacken, on the
        // fourth plats, becomes the industri area.
        GameLogic logic = NewGame();
        Kommun k = logic.AllKommuner[1];
        logic.currentTurn = k;
        Card centrum = InHand(k, "Centrum"), skog = InHand(k, "Skogsbacken"), industri = InHand(k, "Skogsbacken");
        k.PlayCardToPlats(centrum, k.allaPlatser[0]);
        k.PlayCardToPlats(skog, k.allaPlatser[1]);
        k.PlayCardToPlats(industri, k.allaPlatser[3]);
        k.PlayCardToOmråde(InHand(k, "Hyreshus"), centrum);
        k.PlayCardToOmråde(InHand(k, "Hyreshus"), skog);
        k.PlayCardToOmråde(InHand(k, "Lekplats"), industri);
        // The Lekplats gives the industri area an Attraktiv value of 2.
        Assert.Equal(2, industri.GetAttributeValue(Attribute.GetAttribute(Attribute.AttrTypes.Attraktiv)));

        // Turn start puts one resident in Centrum and one worker in the industri area, and the
        // budget works out to In 1 less Ut 3, a surplus of -2.
        k.OnMyTurnStart();
        Assert.Equal(new[] { 1, 0, 0 }, new[] { centrum, skog, industri }.Select(c => c.stats[Kommun.Stats.Invånare]));
        Assert.Equal(new[] { 0, 0, 1 }, new[] { centrum, skog, industri }.Select(c => c.stats[Kommun.Stats.Arbetare]));
        Kommun.Stats[] budget = { Kommun.Stats.InvånareMax, Kommun.Stats.ArbetareMax, Kommun.Stats.TuristerMax, Kommun.Stats.In, Kommun.Stats.Ut, Kommun.Stats.Överskott };
        Assert.Equal(new[] { 6, 1, 5, 1, 3, -2 }, budget.Select(s => k.stats[s]));
    }
}
