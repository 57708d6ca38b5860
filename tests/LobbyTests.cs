/*
 * Drives the lobby screens under ConnectionManager with script commands given to Run: "click"
 * calls a named handler on an object, "type" fills an input field (nothing after the name leaves
 * it empty), "join" and "leave" add or drop another player, and "wait" pauses. Each test then
 * checks which screens are active, what the labels read and what Photon reports for the local
 * player and room. Tests that need a room reach it by clicking Play and then Quick Start. Room and
 * Shown shorten the paths to objects on the in-room screen and to the top-level screens.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENDARIX;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Path prefix for objects on the in-room screen; child names are appended to it directly, so
    /// it must keep its trailing slash.
    /// </summary>
    const string Room = "ConnectionManager/InRoomScreen/";

    /// <summary>
    /// Reads activeSelf, the object's own flag, so a screen counts as shown even if a parent is
    /// inactive.
    /// </summary>
    static bool Shown(string screen) => Find("ConnectionManager/" + screen).activeSelf;

    [Fact]
    public void StartConnectsAndShowsTheNicknameOnTheWelcomeScreen()
    {
        // With no input at all, the welcome screen shows the default nickname and the client state
        // name once connected.
        Assert.Equal("Användare", Text("ConnectionManager/WelcomeScreen/CurrentNickText"));
        Assert.Equal("ConnectedToMasterServer", Text("ConnectionManager/WelcomeScreen/CurrentStatusText"));
        Assert.True(Shown("WelcomeScreen"));
        Assert.False(Shown("CreateGameScreen") || Shown("InRoomScreen"));
    }

    [Fact]
    public void ATrimmedNameBecomesTheNicknameAndAnEmptyFieldChangesNothing()
    {
        // The typed value carries spaces on both sides, and both the Photon nickname and the label
        // end up as the bare name, so the input is trimmed before use.
        Run("type ChangeNicknameInputField  Greta  ", "click ConnectionManager OnChangeNicknameButtonClicked");
        Assert.Equal("Greta", PhotonNetwork.LocalPlayer.NickName);
        Assert.Equal("Greta", Text("ConnectionManager/WelcomeScreen/CurrentNickText"));

        // Typing with no text leaves the field empty; the nickname from the previous step must
        // survive.
        Run("type ChangeNicknameInputField", "click ConnectionManager OnChangeNicknameButtonClicked");
        Assert.Equal("Greta", PhotonNetwork.LocalPlayer.NickName);
    }

    [Fact]
    public void PlayBackAndQuitSwitchScreensAndEndTheProgram()
    {
        Run("click ConnectionManager OnPlayButtonClicked");
        Assert.True(Shown("CreateGameScreen"));
        Assert.False(Shown("WelcomeScreen"));
        Run("click ConnectionManager OnBackToWelcomePanelButtonClicked");
        Assert.True(Shown("WelcomeScreen"));
        Assert.False(Shown("CreateGameScreen"));

        // Quit both disconnects the client and asks the application to quit.
        Run("click ConnectionManager OnQuitButtonClicked");
        Assert.Equal(Photon.Realtime.ClientState.Disconnected, PhotonNetwork.NetworkClientState);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void QuickStartCreatesARoomOrJoinsAnOpenOne()
    {
        // With no open room, Quick Start creates "Rum 1" for two players and makes the local
        // player its host.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked");
        Assert.True(Shown("InRoomScreen"));
        Assert.Equal("Rum 1", Text(Room + "RoomTitleText"));
        Assert.Equal("Användare", Text(Room + "PlayerNicknameText"));
        Assert.True(Find(Room + "isHostIcon").activeSelf);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.MaxPlayers);

        // Leaving lets Bob keep the room, so the next quick start joins it instead of creating one.
        Run("join Bob", "click ConnectionManager OnLeaveRoomButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked");
        // The same title shows that the existing room was joined; the host marker is now off
        // because Bob stayed on as host.
        Assert.Equal("Rum 1", Text(Room + "RoomTitleText"));
        Assert.False(Find(Room + "isHostIcon").activeSelf);
        Transform list = Find(Room + "PlayersInRoomHolder").transform;
        Assert.Equal(2, list.childCount);
        // In every list entry the Host marker is active exactly when the name is Bob, so Bob is
        // the only host.
        foreach (Transform entry in list)
            Assert.Equal(entry.Find("PlayerName").GetComponent<TMPro.TextMeshProUGUI>().text == "Bob", entry.Find("Host").gameObject.activeSelf);
    }

    [Fact]
    public void APlayerEnteringOrLeavingRefreshesTheListAndTheStartButton()
    {
        // A lone player who is ready counts as everyone ready, so the start button appears.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked",
            "click ConnectionManager OnReadyButtonClicked");
        Assert.True(Find(Room + "StartGameButton").activeSelf);

        // Bob joins without a ready flag, so the list grows to two and the start button is hidden
        // again.
        Run("join Bob");
        Assert.Equal(2, Find(Room + "PlayersInRoomHolder").transform.childCount);
        Assert.False(Find(Room + "StartGameButton").activeSelf);

        // When Bob leaves, the list shrinks and only the ready local player remains, so the start
        // button returns.
        Run("leave Bob");
        Assert.Equal(1, Find(Room + "PlayersInRoomHolder").transform.childCount);
        Assert.True(Find(Room + "StartGameButton").activeSelf);
    }

    [Fact]
    public void ReadyTogglesTheFlagSendsTheAvatarAndShowsStartOnlyWhenAllAreReady()
    {
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked", "join Bob",
            "click ConnectionManager OnReadyButtonClicked");
        // The first Ready click stores the flag and also the current avatar, which is still the
        // first sprite.
        Assert.Equal(true, PhotonNetwork.LocalPlayer.CustomProperties[KOMMUN_CONST.PLAYER_READY]);
        Assert.Equal("Avatar1", PhotonNetwork.LocalPlayer.CustomProperties[KOMMUN_CONST.PLAYER_AVATAR]);
        Assert.Equal("REDO!", Text(Room + "ReadyButton/Label"));
        Assert.False(Find(Room + "StartGameButton").activeSelf);

        // Bob's flag is set straight on his player, and the short wait lets the property change
        // reach the room screen before it is checked.
        PhotonNetwork.PlayerList[1].SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { KOMMUN_CONST.PLAYER_READY, true } });
        Run("wait 0.1");
        Assert.True(Find(Room + "StartGameButton").activeSelf);

        // A second click flips the flag back to false, restores the label and hides the start
        // button.
        Run("click ConnectionManager OnReadyButtonClicked");
        Assert.Equal(false, PhotonNetwork.LocalPlayer.CustomProperties[KOMMUN_CONST.PLAYER_READY]);
        Assert.Equal("Redo?", Text(Room + "ReadyButton/Label"));
        Assert.False(Find(Room + "StartGameButton").activeSelf);
    }

    [Fact]
    public void TheKommunNamePopupKeepsTypedTextConfirmsAndCancels()
    {
        // The popup is opened, text is typed and the BytNamn button is clicked again; the field
        // must still hold the typed text afterwards.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked",
            "click ConnectionManager OnBytNamnButtonClicked", "type BytKommunNamnInputField Storstad",
            "click ConnectionManager OnBytNamnButtonClicked");
        Assert.Equal("Storstad", Find(Room + "BytKommunNamePopupPanel/BytKommunNamnInputField").GetComponent<TMPro.TMP_InputField>().text);

        // Confirm copies the text to the name label and to the player's kommun-name property and
        // closes the popup.
        Run("click ConnectionManager OnConfirmBytNamnButtonClicked");
        Assert.Equal("Storstad", Text(Room + "KommunNamnText"));
        Assert.Equal("Storstad", PhotonNetwork.LocalPlayer.CustomProperties[KOMMUN_CONST.PLAYER_KOMMUNNAME]);
        Assert.False(Find(Room + "BytKommunNamePopupPanel").activeSelf);

        // Cancel closes the popup and empties the field, while the confirmed name stays on the
        // label.
        Run("click ConnectionManager OnBytNamnButtonClicked", "type BytKommunNamnInputField Lillby", "click ConnectionManager OnAvbrytBytNamnButtonClicked");
        Assert.False(Find(Room + "BytKommunNamePopupPanel").activeSelf);
        Assert.Equal("", Find(Room + "BytKommunNamePopupPanel/BytKommunNamnInputField").GetComponent<TMPro.TMP_InputField>().text);
        Assert.Equal("Storstad", Text(Room + "KommunNamnText"));
    }

    [Fact]
    public void TheAvatarButtonsStepThroughTheSpritesAndWrap()
    {
        // The avatar starts at Avatar1, so stepping left wraps to Avatar3; right twice gives
        // Avatar1 then Avatar2, and right twice more gives Avatar3 then wraps to Avatar1.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked");
        Image avatar = Find(Room + "currentAvatar").GetComponent<Image>();
        Run("click ConnectionManager OnAvatarLeftButtonClicked");
        Assert.Equal("Avatar3", avatar.sprite.name);
        Run("click ConnectionManager OnAvatarRightButtonClicked", "click ConnectionManager OnAvatarRightButtonClicked");
        Assert.Equal("Avatar2", avatar.sprite.name);
        Run("click ConnectionManager OnAvatarRightButtonClicked", "click ConnectionManager OnAvatarRightButtonClicked");
        Assert.Equal("Avatar1", avatar.sprite.name);
    }

    [Fact]
    public void LeavingTheRoomGoesBackToTheCreateGameScreen()
    {
        // Leaving returns to the create-game screen and clears the current room.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked",
            "click ConnectionManager OnLeaveRoomButtonClicked");
        Assert.True(Shown("CreateGameScreen"));
        Assert.False(Shown("InRoomScreen"));
        Assert.Null(PhotonNetwork.CurrentRoom);
    }

    [Fact]
    public void StartGameClearsEveryReadyFlagAndLoadsTheGameScene()
    {
        // After starting, every player's ready flag is false, a GameManager exists and no active
        // object is named ConnectionManager.
        Run("click ConnectionManager OnPlayButtonClicked", "click ConnectionManager OnQuickStartGameButtonClicked", "join Bob",
            "click ConnectionManager OnReadyButtonClicked", "click ConnectionManager OnStartGameButtonClicked");
        foreach (Photon.Realtime.Player p in PhotonNetwork.PlayerList) Assert.Equal(false, p.CustomProperties[KOMMUN_CONST.PLAYER_READY]);
        Assert.NotNull(GameManager.instance);
        Assert.Null(Engine.ActiveObjects().Find(go => go.name == "ConnectionManager"));
    }
}
