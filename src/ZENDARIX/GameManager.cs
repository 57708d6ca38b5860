/*
 * Sets up a match when the scene starts. It fills the card and attribute lookup tables and enables
 * the GameMaster only on the Photon master client. It maps each player's actor number to a scene
 * KommunController, filled from the player's custom properties. On the master it also copies names
 * into the GameLogic Kommuner, gives every Kommun its starting stats and starts the game, so game
 * state begins on one machine while other clients only display what it sends. Tab toggles the
 * console.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon;
using Photon.Pun;
using ZENDARIX.Logic;
using ZENDARIX.UI;

namespace ZENDARIX
{
public class GameManager : MonoBehaviourPunCallbacks
{
    #region fields
    // singleton
    public static GameManager instance;

    // temporary references
    [Header("Temporary references")]
    public CardAsset temporaryCardAsset;
    public Transform tableTemp;

    [Header("Management references")]
    public ConsoleManager console;
    public GameMaster master;
    public GameClient client;
    public PopUpManager popUpManager;


    [Header("Scene references")]
    public GameObject ConsoleGameObject;
    public GameObject KommunBot;
    public GameObject KommunTop;
    public Camera mainCamera;

    [Header("Prefabs")]
    public GameObject CardVisualPortraitPrefab;
    public GameObject CardVisualLandscapePrefab;

    [Header("Datat")]
    public Sprite[] allAvatars;

    // data initializer
    DataInitializer dataInitializer = new DataInitializer();

    /// <summary>
    /// Keyed by Photon actor number and rebuilt in InitializeGame; GameClient reads it to find
    /// which controller to animate.
    /// </summary>
    public Dictionary<int, KommunController> KommunControllers;

    /// <summary>
    /// Starting value of the Bidrag stat for every Kommun; all other stats start at 0.
    /// </summary>
    public int StartStatsbidrag = 3;

#endregion


/// <summary>
/// This destroys only the previous GameManager component, not its GameObject as the other
/// singletons here do.
/// </summary>
void Awake()
    {
        if (instance != null)
            Destroy(instance);
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;

        InitializeGame();
    }

    // Update is called once per frame
    void Update()
    {
        // Focusing inputField when the console opens lets the player type at once.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ConsoleGameObject.SetActive(!ConsoleGameObject.activeInHierarchy);
            if(ConsoleGameObject.activeInHierarchy)
            {
                console.inputField.Select();
            }
        }
        
    }

    /// <summary>
    /// Order matters here: the lookup tables are filled before anything else, and master.logic must
    /// exist before the player loop writes into logic.AllKommuner.
    /// </summary>
    private void InitializeGame()
    {
        // add all the attributes to a dictionary
        dataInitializer.InitializeAttributeDictionary();
        // add all the cardnames to the dictionary
        dataInitializer.InitializeCardNameDatabase();
        // add all the cardIDs to the dictionary
        dataInitializer.InitializeCardIDDatabase();


        #region multiplayer stuff
        // Get and set the game master for the game. MasterClient == the game hoster.
        if (PhotonNetwork.IsMasterClient)
        {
            master.gameObject.SetActive(true);
            // The player loop below indexes AllKommuner by actor number, so this new GameLogic
            // must already hold an entry for each of them.
            master.logic = new GameLogic();
        }
        else
            master.gameObject.SetActive(false);

        // Add below throws on a duplicate key, so the dictionary must start empty.
        if (KommunControllers == null)
            KommunControllers = new Dictionary<int, KommunController>();
        else
            KommunControllers.Clear();

        // Every player, the local one included, gets an entry. The local player maps to KommunBot,
        // and each remote player maps to the same KommunTop controller.
        foreach (Photon.Realtime.Player pl in PhotonNetwork.PlayerList)
        {
            // add the controller to the kommunControllers-dictionary
            if (pl.IsLocal)
                KommunControllers.Add(pl.ActorNumber, KommunBot.GetComponent<KommunController>());
            else
                KommunControllers.Add(pl.ActorNumber, KommunTop.GetComponent<KommunController>());

            ExitGames.Client.Photon.Hashtable pr = pl.CustomProperties;

            // get and set kommunName
            string kommunName = (string)pr[KOMMUN_CONST.PLAYER_KOMMUNNAME];

            // A missing or empty kommunName property falls back to the default name.
            if (kommunName == "" || kommunName == null)
                kommunName = "Coolköping";

            Debug.Log(pr.ContainsKey(KOMMUN_CONST.PLAYER_AVATAR));
            Debug.Log(pr[KOMMUN_CONST.PLAYER_AVATAR]);

            // The property holds a sprite name, matched against allAvatars by name with the first
            // hit applied. With no property or no match, SetAvatar is not called and the
            // controller keeps its current avatar.
            if (pr.ContainsKey(KOMMUN_CONST.PLAYER_AVATAR) && pr[KOMMUN_CONST.PLAYER_AVATAR] != null)
            {
                string playerAvatar = (string)pr[KOMMUN_CONST.PLAYER_AVATAR];
                foreach(Sprite avatar in allAvatars)
                {
                    if(avatar.name == playerAvatar)
                    {
                        KommunControllers[pl.ActorNumber].SetAvatar(avatar);
                        break;
                    }
                }
            }

            KommunControllers[pl.ActorNumber].ActorNr = pl.ActorNumber;
            KommunControllers[pl.ActorNumber].SetMayorName(pl.NickName);
            KommunControllers[pl.ActorNumber].SetKommunName(kommunName);

            // SPECIAL for gamemaster
            if (PhotonNetwork.IsMasterClient)
            {
                // The master writes the same names into its logic Kommun, so logic and display
                // agree.
                GameMaster.instance.logic.AllKommuner[pl.ActorNumber].kommunName = kommunName;
                GameMaster.instance.logic.AllKommuner[pl.ActorNumber].mayorName = pl.NickName;
            }
        }

        #endregion

        #region stat setup
        // skapa Stats för alla kommuner och sätt deras startvärden samt visualisera dem.
        if(PhotonNetwork.IsMasterClient)
        {
            // Enum.GetValues sets every Stats member explicitly: Bidrag gets StartStatsbidrag (3
            // by default) and each other stat gets 0.
            foreach (Kommun kommun in master.logic.AllKommuner.Values)
            {
                foreach(Kommun.Stats stats in System.Enum.GetValues(typeof(Kommun.Stats)))
                {
                    if (stats == Kommun.Stats.Bidrag)
                        kommun.SetStat(stats, StartStatsbidrag);
                    else
                        kommun.SetStat(stats, 0);
                }
            }
        }
        #endregion

        // starta spelet!
        if (PhotonNetwork.IsMasterClient)
        {
            // The game starts only after names and starting stats are in place.
            master.logic.StartGame();
        }

    }    
}
}
