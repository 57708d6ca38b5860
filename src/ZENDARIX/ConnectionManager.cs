/*
 * Drives the lobby: it connects on start, switches among the welcome, create-game and in-room
 * panels, and lets the local player set a nickname, a municipality name, an avatar and a ready
 * flag. Ready state, avatar and municipality name travel as Photon custom player properties, and
 * every property update, join or leave rebuilds the player list and re-checks the start button.
 * Quick start joins a random room and creates a two-player room if that fails. Only a master
 * client whose room is fully ready sees the start button, which clears all ready flags and loads
 * the card scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;



namespace ZENDARIX
{
	public class ConnectionManager : MonoBehaviourPunCallbacks
	{
		[Header("Scene References")]
		public TMP_InputField ChangeNicknameInputField;
		public TextMeshProUGUI CurrentNickText;
		public TextMeshProUGUI CurrentStatusText;
		

		[Header("InRoomScreen")]
		public TextMeshProUGUI RoomTitleText;
		public Transform PlayersInRoomHolder;
		public GameObject PlayerListEntryPrefab;
		public TextMeshProUGUI PlayerNicknameText;
		public GameObject isHostIcon;
		public GameObject StartGameButton;
		public Button ReadyButton;

		public TextMeshProUGUI KommunNamnText;
		public TMP_InputField BytKommunNamnInputField;
        public GameObject BytKommunNamePopupPanel;

        public Image currentAvatar;
        //a list of all avatars loaded on game start
        public LinkedList<Sprite> allAvatars;
        public Sprite[] allAvatarsToLoad;

        private List<GameObject> ScreenPanels;
		

		[Header("Screens")]
		public GameObject WelcomeScreen;
		public GameObject CreateGameScreen;
		public GameObject InRoomScreen;

		void Awake()
		{
			// SetPanel matches these panels by GameObject name, so the three screens need distinct
			// names; Awake builds the list before Start's first SetPanel call.
			ScreenPanels = new List<GameObject>()
			{
				WelcomeScreen,
				CreateGameScreen,
				InRoomScreen
			};
		}

		void Start()
		{
			//Connect to PhotonNetwork
			PhotonNetwork.ConnectUsingSettings();
			PhotonNetwork.LocalPlayer.NickName = "Användare";
			CurrentNickText.text = PhotonNetwork.LocalPlayer.NickName;

            //sync scenes
			PhotonNetwork.AutomaticallySyncScene = true;
            // The inspector array is copied into a linked list so the avatar buttons can step to
            // Previous/Next nodes and wrap at either end.
            allAvatars = new LinkedList<Sprite>();
            foreach (Sprite s in allAvatarsToLoad)
            {
                allAvatars.AddLast(s);
            }
            //open welcome screen
			SetPanel(WelcomeScreen.name);
		}

		public override void OnPlayerPropertiesUpdate(Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
		{
			// Ready flags arrive here, so this is what re-checks the master's start button when
			// another player toggles ready.
			if(PhotonNetwork.PlayerList.Contains(targetPlayer))
			{
				RefreshRoom();
			}
		}

		public override void OnConnectedToMaster() {
			Debug.Log("Connected to Master");
			CurrentStatusText.text = PhotonNetwork.NetworkClientState.ToString();
		}

		public override void OnJoinRandomFailed(short returnCode, string message) {
			// The new room is named from the current room count, e.g. three rooms gives "Rum 4";
			// it is open, listed and limited to two players.
			string roomName = "Rum " + (PhotonNetwork.CountOfRooms + 1);
			RoomOptions roomOptions = new RoomOptions();
			roomOptions.MaxPlayers = 2;
			roomOptions.IsOpen = true;
			roomOptions.IsVisible = true;
			PhotonNetwork.CreateRoom(roomName, roomOptions);
		}

		public override void OnJoinedRoom() {
			Debug.Log("Joined room " + PhotonNetwork.CurrentRoom.Name);
			SetPanel(InRoomScreen.name);

			RoomTitleText.text = PhotonNetwork.CurrentRoom.Name;

			PlayerNicknameText.text = PhotonNetwork.LocalPlayer.NickName;
			isHostIcon.SetActive(PhotonNetwork.LocalPlayer.IsMasterClient);

			RefreshRoom();
		}

		//when another player joins you refresh the room
		public override void OnPlayerEnteredRoom(Player newPlayer)
		{
			RefreshRoom();
		}

		//when another player leaves you refresh the room
		public override void OnPlayerLeftRoom(Player otherPlayer)
		{
			RefreshRoom();
		}

		public override void OnLeftRoom()
		{
			SetPanel(CreateGameScreen.name);
		}

        public void OnChangeNicknameButtonClicked()
		{
			if(ChangeNicknameInputField.text != "")
            {
				PhotonNetwork.LocalPlayer.NickName = ChangeNicknameInputField.text.Trim();
				ChangeNicknameInputField.text = "";
				CurrentNickText.text = PhotonNetwork.LocalPlayer.NickName;
            }
		}

		public void OnPlayButtonClicked()
		{
			SetPanel(CreateGameScreen.name);
		}

		public void OnQuitButtonClicked()
		{
			PhotonNetwork.Disconnect();
			Application.Quit();
		}

		public void OnQuickStartGameButtonClicked()
		{
			PhotonNetwork.JoinRandomRoom();
		}
		
		public void OnBackToWelcomePanelButtonClicked()
		{
			SetPanel(WelcomeScreen.name);
		}

		public void OnLeaveRoomButtonClicked()
		{
			PhotonNetwork.LeaveRoom(true);
		}

		public void OnReadyButtonClicked()
		{
			// An absent PLAYER_READY key counts as not ready, so the first click sets it to true.
			Hashtable playerProperties = PhotonNetwork.LocalPlayer.CustomProperties;
			if(playerProperties == null){
				playerProperties = new Hashtable();
			}

			bool isPlayerReady;
			if(playerProperties[KOMMUN_CONST.PLAYER_READY] != null){
				isPlayerReady =  (bool)playerProperties[KOMMUN_CONST.PLAYER_READY];
			}
			else{
				isPlayerReady = false;
			}
			isPlayerReady = !isPlayerReady;

			// Sends only the flipped ready flag and the avatar's sprite name; currentAvatar must
			// hold a sprite here or reading its name fails.
			Hashtable properties = new Hashtable() {
						{ KOMMUN_CONST.PLAYER_READY, isPlayerReady },
                        { KOMMUN_CONST.PLAYER_AVATAR, currentAvatar.sprite.name }
            };
			PhotonNetwork.LocalPlayer.SetCustomProperties(properties);

			if(isPlayerReady)
			{
				ReadyButton.GetComponentInChildren<TextMeshProUGUI>().text ="REDO!";
			}
			else
			{
				ReadyButton.GetComponentInChildren<TextMeshProUGUI>().text = "Redo?";
			}

			RefreshRoom();
		}

		public void OnStartGameButtonClicked()
		{

			// Every player's ready flag is cleared before loading, so nobody returns to the lobby
			// already marked ready.
			Hashtable properties = new Hashtable();
			properties[KOMMUN_CONST.PLAYER_READY] = false;
			foreach(Player p in PhotonNetwork.PlayerList)
			{
				p.SetCustomProperties(properties);
            }

			// With AutomaticallySyncScene set in Start, the other clients load the same scene as
			// this master client.
			PhotonNetwork.LoadLevel("CardGameScene");
		}

		public void OnBytNamnButtonClicked(){
			if(BytKommunNamePopupPanel.activeSelf){return;}
			BytKommunNamePopupPanel.SetActive(true);
			BytKommunNamnInputField.text = "";
		}

		/// <summary>
		/// Updates the label, closes the popup, then publishes the name as PLAYER_KOMMUNNAME for
		/// the other players.
		/// </summary>
		public void OnConfirmBytNamnButtonClicked(){
				string newKommunName = BytKommunNamnInputField.text;

				Hashtable playerProperties = new Hashtable();
				playerProperties.Add(KOMMUN_CONST.PLAYER_KOMMUNNAME, newKommunName);
				KommunNamnText.text = (string) playerProperties[KOMMUN_CONST.PLAYER_KOMMUNNAME];
				BytKommunNamnInputField.text = "";
				BytKommunNamePopupPanel.SetActive(false);

				PhotonNetwork.LocalPlayer.SetCustomProperties(playerProperties);
		}

		public void OnAvbrytBytNamnButtonClicked(){
			BytKommunNamnInputField.text = "";
			BytKommunNamePopupPanel.SetActive(false);
		}

        /// <summary>
        /// Steps back through the avatar ring: a sprite not in the list resets to the first and the
        /// first wraps to the last, e.g. with [A,B,C] showing A gives C.
        /// </summary>
        public void OnAvatarLeftButtonClicked()
        {
            if (allAvatars.Find(currentAvatar.sprite) == null)
            {
                currentAvatar.sprite = allAvatars.First.Value;
            }
            else
            {
                if (allAvatars.Find(currentAvatar.sprite) == allAvatars.First)
                {
                    currentAvatar.sprite = allAvatars.Last.Value;
                }
				else
				{
                    currentAvatar.sprite = allAvatars.Find(currentAvatar.sprite).Previous.Value;

                }
            }
        }

        /// <summary>
        /// Mirrors the left button: the last wraps to the first, e.g. with [A,B,C] showing C gives
        /// A.
        /// </summary>
        public void OnAvatarRightButtonClicked()
        {
            if (allAvatars.Find(currentAvatar.sprite) == null)
            {
                currentAvatar.sprite = allAvatars.First.Value;
            }
            else
            {
                if (allAvatars.Find(currentAvatar.sprite) == allAvatars.Last)
                {
                    currentAvatar.sprite = allAvatars.First.Value;
                }
                else
                {
                    currentAvatar.sprite = allAvatars.Find(currentAvatar.sprite).Next.Value;

                }
            }
        }

        /// <summary>
        /// Activates only the panel whose name equals str; a name matching none hides all three.
        /// </summary>
        public void SetPanel(string str)
		{
			foreach(GameObject go in ScreenPanels)
			{
				go.SetActive(str.Equals(go.name));
			}
		}

		private void RefreshRoom()
		{
			RefreshPlayersInRoomList();
			RefreshStartGameButtonClickable();
		}

		private void RefreshPlayersInRoomList()
		{
			// Destroy takes effect at the end of the frame, so the loop still walks every existing
			// child.
			foreach(Transform child in PlayersInRoomHolder)
			{
				Destroy(child.gameObject);
			}

			foreach(int playerKey in PhotonNetwork.CurrentRoom.Players.Keys)
			{
				GameObject entry = Instantiate(PlayerListEntryPrefab, PlayersInRoomHolder);

				// The entry prefab must have children named PlayerName and Host, or Find returns
				// null and this throws.
				TextMeshProUGUI nameText = entry.transform.Find("PlayerName").GetComponent<TextMeshProUGUI>();
				nameText.text = PhotonNetwork.CurrentRoom.Players[playerKey].NickName;

				if(PhotonNetwork.CurrentRoom.Players[playerKey].IsMasterClient)
				{
					entry.transform.Find("Host").gameObject.SetActive(true);
				}
				else
				{
					entry.transform.Find("Host").gameObject.SetActive(false);
				}
			}
		}

		private void RefreshStartGameButtonClickable()
		{
			if(!PhotonNetwork.IsMasterClient)
			{
				StartGameButton.SetActive(false);
				return;
			}

			// A player with no PLAYER_READY yet counts as not ready, and the master must be ready
			// too, e.g. host ready and guest unset keeps the button hidden.
			foreach(Player player in PhotonNetwork.CurrentRoom.Players.Values)
			{
				if(player.CustomProperties[KOMMUN_CONST.PLAYER_READY] == null)
				{
					StartGameButton.SetActive(false);
					return;
				}

				if(!(bool)player.CustomProperties[KOMMUN_CONST.PLAYER_READY])
				{
					StartGameButton.SetActive(false);
					return;
				}
			}

			StartGameButton.SetActive(true);
		}
	}
}
