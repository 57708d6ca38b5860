/*
 * Runs on every player's client as the Photon event endpoint. The Request methods raise reliable,
 * room-cached events that go only to the master client, and OnEvent takes the master's replies and
 * routes each known code to a private handler. Each handler unpacks the object[] payload by
 * position, in the same order GameMaster packed it. It then resolves integer IDs to scene objects
 * through UniqueIDHolder.allHolders or GameManager.instance.KommunControllers and hands them to
 * Visualiser or the console. The console field is copied from GameManager in Start, so OnEvent
 * relies on Start having run.
 */
using UnityEngine;
using Photon;
using Photon.Pun;
using ExitGames.Client.Photon;
using Photon.Realtime;
using System;
using ZENDARIX.Logic;
using ZENDARIX.Visual;

namespace ZENDARIX
{
public class GameClient : MonoBehaviour, IOnEventCallback
{
    #region fields
    // singleton
    public static GameClient instance;

    // other scripts
    public ConsoleManager console;
    #endregion


    /// <summary>
    /// Keeps one live GameClient: a newer instance destroys the whole GameObject of the previous
    /// one before taking the static slot, so other scripts always reach the one created last.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;
    }

    /// <summary>
    /// Registering with PhotonNetwork is what makes OnEvent fire. Pairing it with OnDisable means a
    /// disabled client neither receives events nor stays in Photon's callback list.
    /// </summary>
    public void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
    }

    public void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
    }

    void Start()
    {
        // Start runs after every Awake, so GameManager.instance is set by now; any console
        // assigned in the Inspector is replaced here.
        console = GameManager.instance.console;
    }

    #region Raise event requests
    /// <summary>
    /// Asks the master to draw a card. GameMaster identifies the drawer by the event's Sender, not
    /// by actorDrawing in the payload.
    /// </summary>
    public void RequestDraw(int actorDrawing)
    {
        object[] content = new object[] { actorDrawing };
        // AddToRoomCache stores the event in the room cache on the server, and
        // ReceiverGroup.MasterClient limits delivery to the master, where GameMaster.OnEvent
        // handles it.
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.MasterClient };
        SendOptions sendOptions = new SendOptions { DeliveryMode = DeliveryMode.Reliable };

        // RaiseEvent takes a byte code, so the enum is narrowed here. GameMaster.OnEvent switches
        // on the same byte cast.
        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.RequestDraw, content, options, sendOptions);
    }

    /// <summary>
    /// The master ends the turn only if the sender's Kommun is the current turn and CanIEndTurn
    /// agrees; otherwise no reply comes back.
    /// </summary>
    public void RequestEndTurn(int actorEnding)
    {
        object[] content = new object[] { actorEnding };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.MasterClient };
        SendOptions sendOptions = new SendOptions { DeliveryMode = DeliveryMode.Reliable };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.RequestEndTurn, content, options, sendOptions);
    }

    /// <summary>
    /// Reports where the local player dropped a dragged object. The payload is {actorNumber,
    /// draggingID, targetID}; GameMaster.EndDragRequested reads indices 1 and 2 and takes the actor
    /// from Sender instead of index 0.
    /// </summary>
    public void RequestEndDrag(UniqueIDHolder dragging, UniqueIDHolder target)
    {
        int actorNumber = PhotonNetwork.LocalPlayer.ActorNumber;
        // Both IDs come from UniqueIDHolder components, which the master maps back to logic
        // objects through UniqueIDFactory.
        int draggingID = dragging.UniqueID;
        int targetID = target.UniqueID;

        object[] content = new object[] { actorNumber, draggingID, targetID };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.MasterClient };
        SendOptions sendOptions = new SendOptions { DeliveryMode = DeliveryMode.Reliable };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.RequestEndDrag, content, options, sendOptions);
    }
    #endregion

    #region OnEvent
    /// <summary>
    /// Photon calls this for every event this client receives. Codes without a case, such as the
    /// request codes, are only logged to the console and otherwise ignored.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        byte eventCode = photonEvent.Code;
        console.PostEntry("Recieved event with code " + eventCode + ".");

        switch (eventCode)
        {
            case (byte)KOMMUN_CONST.RaiseEventCodes.AdminCreateACard:
                AdminCreateACard(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizeDrawCard:
                VisualiseDrawACard(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizeStartTurn:
                VisualiseStartTurn(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.SendPlatsID:
                ReceivePlatsID(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizePlayOmrådeToPlats:
                VisualisePlayOmrådeToPlats(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizePlayCardToOmråde:
                VisualisePlayCardToOmråde(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizeSetAttribute:
                VisualiseSetAttribute(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizeSetStat:
                VisualiseSetStat(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.VisualizeAddCounter:
                VisualiseAddCounter(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.PostInConsole:
                PostInConsole(photonEvent);
                break;
        }
    }

    /// <summary>
    /// The payload is {cardID, actorOwning, assetID}. The asset is looked up by numeric ID, and the
    /// visual is created at once in the Table state without a queued command.
    /// </summary>
    private void AdminCreateACard(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int cardID = (int)parameters[0];
        int actorOwning = (int)parameters[1];
        int assetID = (int)parameters[2];
        CardAsset asset = CardAsset.CardIDDatabase[assetID];

        Visualiser.instance.AdminCreateACard(asset, cardID, actorOwning, Card.State.Table);
    }

    /// <summary>
    /// Success and failure of a draw share one event code. Index 0 is the success flag, and indices
    /// 1–3 exist only when it is true. For example, {false, 3} only posts a message, while {true,
    /// 3, 42, name} looks the asset up by card name and animates card 42 for actor 3.
    /// </summary>
    private void VisualiseDrawACard(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        bool success = (bool)parameters[0];
        if (success) {
            int actorDrawing = (int)parameters[1];
            int cardID = (int)parameters[2];
            string cardName = (string)parameters[3];
            CardAsset asset = CardAsset.CardNameDatabase[cardName];
            // KommunControllers maps the local actor to the bottom controller and other actors to
            // the top one, so the same event animates in a different place on each client.
            KommunController kommunVisual = GameManager.instance.KommunControllers[actorDrawing];
            Visualiser.instance.VisualiseDrawACard(asset, cardID, actorDrawing, kommunVisual);
        }
        else
            GameManager.instance.console.PostEntry("Cannot draw card at the moment.");
    }

    /// <summary>
    /// The turn start is wrapped in a StartTurn command and passed to Enqueue rather than applied
    /// here.
    /// </summary>
    private void VisualiseStartTurn(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int actorStarting = (int)parameters[0];
        int turnNr = (int)parameters[1];

        KommunController kommunVisual = GameManager.instance.KommunControllers[actorStarting];

        new StartTurn(kommunVisual, turnNr).Enqueue();
    }

    /// <summary>
    /// Both IDs index UniqueIDHolder.allHolders, so they must already be registered; for a Plats
    /// that happens in ReceivePlatsID. GetComponent yields null if the holder lacks the expected
    /// visual.
    /// </summary>
    private void VisualisePlayOmrådeToPlats(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int cardViz_ID = (int)parameters[0];
        int targetViz_ID = (int)parameters[1];

        CardVisual cardViz = UniqueIDHolder.allHolders[cardViz_ID].GetComponent<CardVisual>();
        PlatsVisual platsViz = UniqueIDHolder.allHolders[targetViz_ID].GetComponent<PlatsVisual>();

        Visualiser.instance.VisualisePlayOmrådeToPlats(cardViz, platsViz);
    }

    /// <summary>
    /// Here the target is another card's visual. GameMaster sends the Område's ID even when the
    /// drop landed on a Byggnad or a Plats, because it redirects to the Område first.
    /// </summary>
    private void VisualisePlayCardToOmråde(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int cardID = (int)parameters[0];
        int targetID = (int)parameters[1];

        CardVisual cardVis = UniqueIDHolder.allHolders[cardID].GetComponent<CardVisual>();
        CardVisual targetVis = UniqueIDHolder.allHolders[targetID].GetComponent<CardVisual>();

        Visualiser.instance.VisualisePlayCardToOmråde(cardVis, targetVis);
    }

    /// <summary>
    /// The attribute arrives as the AttrTypes member name, which GameMaster.SendAttribute produces
    /// with ToString. It is turned back into an Attribute through the Attribute.allAttributes
    /// lookup.
    /// </summary>
    private void VisualiseSetAttribute(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int cardID = (int)parameters[0];
        string attr_name = (string)parameters[1];
        int amount = (int)parameters[2];

        CardVisual cardViz = UniqueIDHolder.allHolders[cardID].GetComponent<CardVisual>();

        Attribute attribute = Attribute.allAttributes[attr_name];

        Visualiser.instance.VisualiseSetAttribute(cardViz, attribute, amount);
    }

    /// <summary>
    /// kommunID is an actor number, so it indexes KommunControllers directly; Kommun.GetStats turns
    /// the stat name back into the enum.
    /// </summary>
    private void VisualiseSetStat(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int kommunID = (int)parameters[0];
        string statType_s = (string)parameters[1];
        int amount = (int)parameters[2];

        KommunController kommun = GameManager.instance.KommunControllers[kommunID];
        Kommun.Stats stat = Kommun.GetStats(statType_s);

        Visualiser.instance.VisualiseSetStat(kommun, stat, amount);
    }

    /// <summary>
    /// targetValue is passed on unchanged as the amount of the AddCounter command.
    /// </summary>
    private void VisualiseAddCounter(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int visualID = (int)parameters[0];
        string statName = (string)parameters[1];
        int targetValue = (int)parameters[2];

        CardVisual cVis = UniqueIDHolder.allHolders[visualID].GetComponent<CardVisual>();
        if(cVis == null)
            Debug.Log("Cannot find card " + visualID + ".");
        Kommun.Stats stat = Kommun.GetStats(statName);

        Visualiser.instance.VisualiseAddCounter(cVis, stat, targetValue);
    }

    /// <summary>
    /// Lets the master print on every client's console; only index 0 is read.
    /// </summary>
    private void PostInConsole(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        string msg = (string)parameters[0];

        console.PostEntry(msg);
    }

    /// <summary>
    /// Activates a Plats the master has registered. The Plats is found among the owner's
    /// PlatserToLoad by GameObject name, so the name sent must equal the scene object's name. Only
    /// the first match is used, and if none matches the ID is never assigned.
    /// </summary>
    private void ReceivePlatsID(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int actorNmbr = (int)parameters[0];
        string platsName = (string)parameters[1];
        int uniqueID = (int)parameters[2];

        KommunController kommunController = GameManager.instance.KommunControllers[actorNmbr];
        foreach(PlatsVisual plVis in kommunController.PlatserToLoad)
        {
            if (plVis.gameObject.name == platsName)
            {
                // The holder is added before activation, which gives the Plats the master's ID on
                // every client so later Visualize events can refer to it by number.
                plVis.gameObject.AddComponent<UniqueIDHolder>().AssignID(uniqueID);
                plVis.gameObject.SetActive(true);
                break;
            }
        }
    }
    #endregion
}
}
