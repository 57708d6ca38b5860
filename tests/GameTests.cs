/*
 * Tests that run the example game from its lobby through text commands (click, join, wait, drag,
 * rightclick, key, type) and then check both the logic state and the UI objects found by hierarchy
 * path. The base constructor resets the engine, commands and unique-ID holders before each test,
 * so every test starts from a fresh lobby. Game events and visual commands play out over time, so
 * each action is followed by a "wait" long enough for its animations and pop-ups to finish before
 * anything is asserted. Me is entry 1 of AllKommuner; in two-player tests, entry 2 is Bob.
 */
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENDARIX;
using ZENDARIX.Logic;
using ZENDARIX.UI;
using ZENDARIX.Visual;

public class GameTests : GameTest
{
    /// <summary>
    /// Sends the code as a byte with the arguments as an object array to ReceiverGroup.All, so the
    /// local client also receives the event and handles it like any other player.
    /// </summary>
    static void Raise(KOMMUN_CONST.RaiseEventCodes code, params object[] content) =>
        PhotonNetwork.RaiseEvent((byte)code, content, new RaiseEventOptions { Receivers = ReceiverGroup.All }, new SendOptions());

    /// <summary>
    /// Returns the text of each console entry in child order, so tests can count refusal messages
    /// or read the last posted entries.
    /// </summary>
    static string[] ConsoleEntries() =>
        GameManager.instance.console.EntryHolder.Cast<Transform>().Select(t => t.GetComponent<TMPro.TextMeshProUGUI>().text).ToArray();

    [Fact]
    public void TheGameStartsWithAKommunPerPlayerItsPlatserStatsAndTheFirstTurn()
    {
        // The start is run without a trailing wait so that the "New turn 1" pop-up can be checked
        // while it is still showing; the "wait 5" after it lets the pop-up close and the first
        // turn begin.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked", "join Bob",
            "click ConnectionManager OnReadyButtonClicked", "click ConnectionManager OnStartGameButtonClicked");
        Assert.Equal("New turn 1", Text("PopUpManager/PopUpPanel/PopUpTitleText"));
        Run("wait 5");

        Assert.Equal(8, Attribute.allAttributes.Count);
        Assert.Equal(5, CardAsset.CardIDDatabase.Count);
        Assert.Equal(2, GameMaster.instance.logic.AllKommuner.Count);
        Assert.Equal(9, Me.deck.cards.Count);
        // Me's Bidrag stat is 3, and the bottom side's budget-in text below shows the same 3.
        Assert.Equal(3, Me.stats[Kommun.Stats.Bidrag]);
        foreach (string kommun in new[] { "KommunBot", "KommunTop" })
        {
            Assert.All(Find(kommun + "/Platser").transform.Cast<Transform>(), p => Assert.True(p.gameObject.activeSelf));
            Assert.Equal("Coolköping", Text(kommun + "/KommunName"));
        }
        Assert.Equal(1, PlatsID("Plats_NW"));
        Assert.Equal("Användare", Text("KommunBot/MayorName"));
        Assert.Equal("Bob", Text("KommunTop/MayorName"));
        Assert.Equal("Avatar1", Find("KommunBot/MayorAvatar").GetComponent<Image>().sprite.name);
        Assert.Equal("3", Text("KommunBot/Stats/BudgetInText"));
        // Only the bottom kommun shows a budget; the top one's text is still 0.
        Assert.Equal("0", Text("KommunTop/Stats/BudgetInText"));
        Assert.False(Find("PopUpManager/PopUpPanel").activeSelf);
        // The only card in hand comes from the first turn's draw, and it is face up in the Hand
        // placement.
        CardVisual drawn = Visual(Me.hand.cards.Single().UniqueID);
        Assert.True(drawn.isVisible);
        Assert.Equal(CardVisual.Placement.Hand, drawn.place);
    }

    [Fact]
    public void TheDrawButtonIsRefusedOffTurnAfterADrawOrOnAnEmptyDeck()
    {
        StartGame();
        // The first turn has already drawn, so this click is refused and the hand keeps its single
        // card.
        Run("click KommunBot OnDrawButtonClicked");
        Assert.Contains("Cannot draw card at the moment.", ConsoleEntries());
        Assert.Single(Me.hand.cards);

        Draw("Fabrik");
        Assert.Equal(2, Me.hand.cards.Count);
        // Each card in hand has its own hand slot, so exactly two slots hold one child.
        Assert.Equal(2, Find("KommunBot/Hand").transform.Cast<Transform>().Count(slot => slot.childCount == 1));

        // With hasDrawn cleared, only the empty deck can cause the refusal, which makes the
        // message count rise to two.
        Me.deck.cards.Clear();
        Me.hasDrawn = false;
        Run("click KommunBot OnDrawButtonClicked");
        Assert.Equal(2, ConsoleEntries().Count(e => e == "Cannot draw card at the moment."));

        Run("click KommunBot OnEndTurnButtonClicked", "wait 3");
        Run("click KommunBot OnDrawButtonClicked");
        Assert.Equal(3, ConsoleEntries().Count(e => e == "Cannot draw card at the moment."));
    }

    [Fact]
    public void EndTurnSavesAndStartsTheNextKommunsTurnOnlyOnOnesOwnTurn()
    {
        StartGame("Bob");
        Me.stats[Kommun.Stats.Reformutrymme] = 5;
        Run("click KommunBot OnEndTurnButtonClicked");
        // With Reformutrymme set to 5, the saved text shows 2 once the turn ends.
        Assert.Equal("2", Text("KommunBot/Stats/SparatText"));
        Assert.Equal("New turn 1", Text("PopUpManager/PopUpPanel/PopUpTitleText"));
        Assert.StartsWith("Mayor Bob", Text("PopUpManager/PopUpPanel/PopUpMessageText"));
        Run("wait 5");
        Kommun bob = GameMaster.instance.logic.AllKommuner[2];
        Assert.Same(bob, GameMaster.instance.logic.currentTurn);
        // Bob's drawn card is hidden from the local player.
        Assert.False(Visual(bob.hand.cards.Single().UniqueID).isVisible);

        // During Bob's turn the local end-turn click is ignored, and Bob keeps the turn.
        Run("click KommunBot OnEndTurnButtonClicked");
        Assert.Same(bob, GameMaster.instance.logic.currentTurn);
    }

    [Fact]
    public void AnAreaIsPlayedOnlyOntoAnOwnEmptyPlatsFromTheHand()
    {
        StartGame("Bob");
        int centrum = Draw("Centrum"), skogsbacken = Draw("Skogsbacken");
        Drag(centrum, PlatsID("Plats_C"));
        CardVisual area = Visual(centrum);
        // Index 4 of allaPlatser is Plats_C, and index 1 is Plats_N.
        Assert.Same(UniqueIDFactory.GetCard(centrum), Me.allaPlatser[4].OmrådeHere);
        Assert.Equal("Plats_C", area.transform.parent.gameObject.name);
        Assert.Equal(CardVisual.Placement.Table, area.place);
        Assert.False(area.isDragable());
        Assert.True(area.AttributePanelOmråde.activeSelf);
        Assert.False(area.AttributePanelByggnad.activeSelf);

        // Three drops that must be refused: onto an occupied plats, onto the opponent's plats, and
        // moving a card that already lies on the table.
        Drag(skogsbacken, PlatsID("Plats_C"));
        Drag(skogsbacken, Find("KommunTop/Platser/Plats_C").GetComponent<UniqueIDHolder>().UniqueID);
        Drag(centrum, PlatsID("Plats_N"));
        Assert.Equal(Card.State.Hand, UniqueIDFactory.GetCard(skogsbacken).state);
        Assert.Equal(CardVisual.Placement.Hand, Visual(skogsbacken).place);
        Assert.Null(Me.allaPlatser[1].OmrådeHere);

        // Bob's deck is given a Centrum on top so that his turn-start draw puts it in his hand;
        // his drop onto the local Plats_N must be refused.
        Kommun bob = GameMaster.instance.logic.AllKommuner[2];
        bob.deck.cards.Insert(0, CardAsset.CardNameDatabase["Centrum"]);
        Run("click KommunBot OnEndTurnButtonClicked", "wait 5");
        Drag(bob.hand.cards.Single().UniqueID, PlatsID("Plats_N"));
        Assert.Null(Me.allaPlatser[1].OmrådeHere);
        Assert.Equal(Card.State.Hand, bob.hand.cards.Single().state);
    }

    [Fact]
    public void ABuildingIsPlayedOntoAnOwnAreaWithFreePlots()
    {
        StartGame();
        int centrum = Draw("Centrum"), lekplats = Draw("Lekplats"), hyreshus = Draw("Hyreshus"), fabrik = Draw("Fabrik");
        Drag(centrum, PlatsID("Plats_C"));
        Drag(lekplats, centrum);
        CardVisual area = Visual(centrum), building = Visual(lekplats);
        // After Lekplats is built, Centrum's attraktiv and tomter texts both read 3, and the
        // tomter text is red.
        Assert.Equal("3", area.Omr_AttraktivText.text);
        Assert.Equal("3", area.Omr_TomterText.text);
        Assert.Equal(Color.red, area.Omr_TomterText.color);
        Assert.Same(area.slots[0], building.transform.parent);
        Assert.Equal(CardVisual.Placement.Table, building.place);
        Assert.True(building.AttributePanelByggnad.activeSelf);
        Assert.False(building.AttributePanelOmråde.activeSelf);

        // The second building takes the next slot, and the tomter text drops to 1.
        Drag(hyreshus, lekplats);
        Assert.Same(area.slots[1], Visual(hyreshus).transform.parent);
        Assert.Equal("1", area.Omr_TomterText.text);

        // A building dropped onto an empty plats is refused and stays in the hand.
        Drag(fabrik, PlatsID("Plats_C"));
        // Each drop also names the dragged card itself as a target; a card in the hand lies in no area.
        GameMaster.instance.OnEvent(new EventData { Code = (byte)KOMMUN_CONST.RaiseEventCodes.RequestEndDrag, Sender = 1, CustomData = new object[] { 1, fabrik, fabrik } });
        Assert.Equal(Card.State.Hand, UniqueIDFactory.GetCard(fabrik).state);
        // Only the two buildings that were accepted are attached to Centrum.
        Assert.Equal(2, UniqueIDFactory.GetCard(centrum).cardsAttatched.Count);
    }

    [Fact]
    public void TheTurnStartPlacesResidentsAndWorkersAndSetsTheBudget()
    {
        StartGame();
        // At the first turn start there are no arbetare to place, and the console reports this.
        Assert.Contains("No arbetare to place in Coolköping.", ConsoleEntries());
        int centrum = Draw("Centrum"), hyreshus = Draw("Hyreshus"), lekplats = Draw("Lekplats");
        Drag(centrum, PlatsID("Plats_C"));
        Drag(hyreshus, centrum);
        Drag(lekplats, centrum);
        // With a single player, ending the turn starts the same kommun's next turn, and that turn
        // start places residents and workers from the buildings on Centrum.
        Run("click KommunBot OnEndTurnButtonClicked", "wait 6");

        string[] stats = { "InvånareText", "InvånareMaxText", "ArbetareText", "ArbetareMaxText", "TuristerMaxText",
            "BudgetInText", "BudgetUtText", "ResultatText", "ÖverskottText", "ReformutrymmeText" };
        // Expected stat texts after the turn start, listed in the same order as the names above.
        Assert.Equal(new[] { "1", "3", "1", "1", "1", "4", "2", "2", "2", "2" }, stats.Select(s => Text("KommunBot/Stats/" + s)));
        CardVisual area = Visual(centrum);
        Assert.Equal("1", area.InvånareAmountText.text);
        Assert.Equal("1", area.ArbetareAmountText.text);
        Assert.True(area.ArbetareCounter.activeSelf);
    }

    [Fact]
    public void RightClickPreviewsOnlyAFaceUpCard()
    {
        StartGame("Bob");
        int centrum = Draw("Centrum");
        Run("rightclick " + centrum);
        Assert.True(Find("PreviewManager/PreviewVizLandscape").activeSelf);
        Assert.False(Find("PreviewManager/PreviewVizPortrait").activeSelf);
        Assert.Equal("Centrum", Text("PreviewManager/PreviewVizLandscape/Preview/CardFront/TitleText"));

        Run("click KommunBot OnEndTurnButtonClicked", "wait 5");
        Card hidden = GameMaster.instance.logic.AllKommuner[2].hand.cards.Single();
        // Right-clicking Bob's face-down card opens no new preview, so the title still shows the
        // earlier card.
        Run("rightclick " + hidden.UniqueID);
        Assert.Equal("Centrum", Text("PreviewManager/PreviewVizLandscape/Preview/CardFront/TitleText"));
    }

    [Fact]
    public void TabTogglesTheConsoleWhichPostsTypedEntriesAndReceivedEvents()
    {
        StartGame();
        Run("key Tab");
        Assert.True(Find("Console").activeSelf);
        Assert.True(Find("Console/inputField").GetComponent<TMPro.TMP_InputField>().isFocused);
        // Events received by the game are logged to the console.
        Assert.Contains("Recieved event with code 101.", ConsoleEntries());

        // The first typed text has spaces around it and is posted as "hej" with the spaces
        // removed; Return and the make-entry button both post an entry.
        Run("type inputField  hej  ", "key Return", "type inputField då", "click Console OnMakeEntryButtonClicked");
        Assert.Equal(new[] { "hej", "då" }, ConsoleEntries().TakeLast(2));

        // Text typed but not posted is cleared when Tab closes the console.
        Run("type inputField kvar", "key Tab");
        Assert.False(GameManager.instance.ConsoleGameObject.activeSelf);
        Assert.Equal("", Find("GameManager").GetComponent<GameManager>().console.inputField.text);
    }

    [Fact]
    public void APopUpHidesAfterItsLifeAndCallsBackOnce()
    {
        StartGame();
        int calls = 0;
        PopUpManager popUp = GameManager.instance.popUpManager;
        // The pop-up has a life of 0.5 seconds; after 0.4 seconds the callback has not run yet,
        // and after 1.4 seconds in total the panel is hidden and the callback has run exactly
        // once.
        popUp.DisplayMessage("Rubrik", "Meddelande", 0.5f, () => calls++);
        Assert.Equal("Rubrik", popUp.PopUpTitleText.text);
        Assert.Equal("Meddelande", popUp.PopUpMessageText.text);
        Assert.True(popUp.PopUpPanel.activeSelf);
        Run("wait 0.4");
        Assert.Equal(0, calls);
        Run("wait 1");
        Assert.False(popUp.PopUpPanel.activeSelf);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void VisualCommandsPlayOneAtATimeInOrder()
    {
        StartGame();
        KommunController bot = GameManager.instance.KommunControllers[1];
        // Both commands are queued together; one second in, StartTurn is still running and SetStat
        // has not yet changed the text from 3.
        new StartTurn(bot, 7).Enqueue();
        new SetStat(bot, Kommun.Stats.In, 9).Enqueue();
        Run("wait 1");
        Assert.IsType<StartTurn>(Visualiser.instance.currentVisualisationCommand);
        Assert.Equal("3", Text("KommunBot/Stats/BudgetInText"));
        // After 3.5 seconds in total the queue is empty and the text shows 9, the value SetStat
        // set.
        Run("wait 2.5");
        Assert.Null(Visualiser.instance.currentVisualisationCommand);
        Assert.Equal("9", Text("KommunBot/Stats/BudgetInText"));
    }

    [Fact]
    public void AdminCreateACardPutsACardVisualOnTheTable()
    {
        StartGame();
        // The first argument, 99, becomes the new card's unique ID, which is how Visual finds it.
        Raise(KOMMUN_CONST.RaiseEventCodes.AdminCreateACard, 99, 1, 2);
        Run("wait 0.1");
        CardVisual card = Visual(99);
        Assert.Equal("Table", card.transform.parent.gameObject.name);
        Assert.Equal("Skogsbacken", card.TitleText.text);
        Assert.True(card.isVisible);
        Assert.True(card.CardFront.activeSelf);

        // After the card is dragged onto Plats_C, its scale is 0.15 on x and y.
        Drag(99, PlatsID("Plats_C"));
        Assert.Equal(new Vector3(0.15f, 0.15f, 1), card.transform.localScale);
    }

    [Fact]
    public void CreateACardInDeckAddsTheCardsWithIdsOneTwoAndThree()
    {
        StartGame();
        GameMaster.instance.CreateACardInDeck(Me);
        // The three cards added by the call are the last three in the deck, with IDnr 1, 2 and 3.
        Assert.Equal(new[] { 1, 2, 3 }, Me.deck.cards.TakeLast(3).Select(a => a.IDnr));
    }
}
