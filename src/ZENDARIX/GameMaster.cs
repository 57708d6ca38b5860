/*
 * Acts as the authority on the Photon master client. OnEvent receives the request events raised by
 * GameClient, checks each against the GameLogic Kommun of the sending actor, and calls into the
 * logic to draw, end a turn or play a card. The Send methods are the way back: each packs its
 * arguments into a positional object[] and raises a reliable, room-cached event to all players.
 * GameClient.OnEvent unpacks the same positions. GameManager enables this object only on the
 * master, and OnEnable registers it with Photon, so other clients handle no requests here.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using ZENDARIX.Logic;


namespace ZENDARIX
{
public class GameMaster : MonoBehaviour, IOnEventCallback
{
    #region Fields
    // singleton
    public static GameMaster instance;

    // gameLogic
    public GameLogic logic;

    // temporary references
    [Header("Temporary references")]
    public DeckData TempDeckData;
    #endregion

    private void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;
    }

    public void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
    }

    public void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
    }

    /// <summary>
    /// Bridges logic to network: a new turn is announced to every client by the Kommun's actor
    /// number.
    /// </summary>
    public void NewTurn(Kommun turn, int turnNr)
    {
        SendStartTurn(turn.ActorNr, turnNr);
    }

    #region OnEvent
    /// <summary>
    /// Only the three request codes are handled. Events the master sends to ReceiverGroup.All also
    /// arrive here and fall through the switch.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        byte eventCode = photonEvent.Code;
        Debug.Log("Master received: " + photonEvent.Code);

        switch (eventCode)
        {
            case (byte)KOMMUN_CONST.RaiseEventCodes.RequestDraw:
                DrawCardRequested(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.RequestEndTurn:
                EndTurnRequested(photonEvent);
                break;
            case (byte)KOMMUN_CONST.RaiseEventCodes.RequestEndDrag:
                EndDragRequested(photonEvent);
                break;
        }
    }

    /// <summary>
    /// The sender's actor number picks the Kommun. When CanIDraw refuses, a VisualizeDrawCard event
    /// with success false goes to all clients.
    /// </summary>
    private void DrawCardRequested(EventData photonEvent)
    {
        int actorDrawing = photonEvent.Sender;
        Kommun kommun = logic.AllKommuner[actorDrawing];

        // check that they have some cards left in their deck.
        if (kommun.CanIDraw())
        {
            kommun.DrawACard();
        }
        else
        {
            SendDrawCardFailed(actorDrawing);
        }
    }

    /// <summary>
    /// Ignored without any reply unless the sender's Kommun is logic.currentTurn and CanIEndTurn
    /// passes.
    /// </summary>
    private void EndTurnRequested(EventData photonEvent)
    {
        int actorEnding = photonEvent.Sender;
        Kommun kommun = logic.AllKommuner[actorEnding];

        // check that it is actually their turn, then end it.
        if (kommun == logic.currentTurn && kommun.CanIEndTurn())
        {
            logic.EndTurn();
        }
    }

    /// <summary>
    /// Decides what a drop means from the dragged card's state and base class, and handles only
    /// cards in Hand. An Område must land on a Plats. A Byggnad must land on an Område, reached
    /// directly, through a Byggnad lying on it, or through the Plats holding it. Any other
    /// combination, or a failed rule check, is dropped without a reply.
    /// </summary>
    private void EndDragRequested(EventData photonEvent)
    {
        object[] parameters = (object[])photonEvent.CustomData;
        int actorEnding = photonEvent.Sender;
        // Indices 1 and 2 match GameClient.RequestEndDrag's {actor, draggingID, targetID}; Sender
        // replaces the actor in index 0.
        int draggingID = (int)parameters[1];
        int targetID = (int)parameters[2];
        Kommun kommun = logic.AllKommuner[actorEnding];

        // GetCard yields null for an ID that is not a card, such as a Plats ID, which ends the
        // request here.
        Card dragging = UniqueIDFactory.GetCard(draggingID);
        if (dragging == null)
        {
            Debug.Log("Requested EndDrag with dragging not of type card, ID: " + draggingID);
            return;
        }


        #region if-satser
        // OM Område i HAND
        if (dragging.state == Card.State.Hand)
        {

            // OM korteffekt är Område
            if (dragging.BaseClass.GetType() == typeof(Område))
            {
                // The type checks compare exact types, so a subclass of Område or Byggnad matches
                // neither branch. An Område's target must be a Plats; a card ID yields null and
                // the request ends.
                Plats target = UniqueIDFactory.GetPlats(targetID);
                if (target == null)
                {
                    Debug.Log("No Plats to end drag on, ID: " + targetID);
                    return;
                }

                if (kommun.CanIPlayCardOnPlats(dragging, target))
                {
                    kommun.PlayCardToPlats(dragging, target);
                }
            }
            // ELSE korteffekt är Byggnad
            else if (dragging.BaseClass.GetType() == typeof(Byggnad))
            {
                Card target = UniqueIDFactory.GetCard(targetID);                
                if (target == null) // Om målet inte är ett kort så är det istället en plats. 
                {
                    // For a Plats, the Område lying on it becomes the target; ?. yields null when
                    // the ID is not a Plats either.
                    target = UniqueIDFactory.GetPlats(targetID)?.OmrådeHere;
                }

                if (target != null)
                {
                    // CanIPlayCardToOmråde() kräver områdeskortet som target, inte byggnaden som ligger på den, 
                    // så om draggat på en byggnad så lägg istället på område som byggnaden är på
                    if(target.BaseClass.GetType() == typeof(Byggnad))
                    {
                        // Only one step up is taken. For example, dropping on a Byggnad that sits
                        // on Område X makes X the target. If the attached card is not an Område,
                        // the type check below fails and nothing is played.
                        target = target.cardAttatchedTo;
                    }
                    // OM målet är Område
                    if (target?.BaseClass.GetType() == typeof(Område))
                    {
                        if (kommun.CanIPlayCardOnOmråde(dragging, target))
                        {
                            kommun.PlayCardToOmråde(dragging, target);
                        }
                    }
                }                
            }
            // END korteffekt är Byggnad
            
            
        }
        // END OM Område i HAND
        #endregion
    }
    #endregion

    #region RaiseEvent methods (TO CLIENTS)

    /// <summary>
    /// Success reply for a draw, sent to all players. The payload is {true, actor, uniqueID, asset
    /// name}, and GameClient resolves the name through CardNameDatabase.
    /// </summary>
    public void SendDrawACard(int actorDrawing, Card cardDrawn)
    {
        bool success = true;   // success of operation

        object[] parameters = new object[] { success, actorDrawing, cardDrawn.UniqueID, cardDrawn.asset.GetAssetName() };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeDrawCard, parameters, options, sendOptions);
    }

    /// <summary>
    /// Uses the same code as a successful draw. GameClient tells the two apart by index 0 and reads
    /// nothing past index 0 when it is false.
    /// </summary>
    private void SendDrawCardFailed(int actorDrawing)
    {
        bool success = false;  

        object[] parameters = new object[] { success, actorDrawing };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeDrawCard, parameters, options, sendOptions);
    }

    /// <summary>
    /// The payload {actorStarting, turnNr} matches GameClient.VisualiseStartTurn.
    /// </summary>
    private void SendStartTurn(int actorStarting, int turnNr)
    {
        object[] parameters = new object[] { actorStarting, turnNr };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeStartTurn, parameters, options, sendOptions);
    }

    private void SendEndTurn()
    {
    }

    /// <summary>
    /// Tells every client which unique ID belongs to a named Plats of a given owner. GameClient
    /// finds the Plats GameObject by this exact name.
    /// </summary>
    public void SendPlatsID(int ownerActorNr, string platsName, int plUniqueID)
    {
        object[] parameters = new object[] { ownerActorNr, platsName, plUniqueID };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.SendPlatsID, parameters, options, sendOptions);
    }

    /// <summary>
    /// targetID here is a Plats ID, while SendPlayCardToOmråde's target is a card ID.
    /// </summary>
    public void SendPlayOmrådeToPlats(int cardID, int targetID)
    {
        object[] parameters = new object[] { cardID, targetID };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizePlayOmrådeToPlats, parameters, options, sendOptions);
    }

    public void SendPlayCardToOmråde(int cardID, int targetID)
    {
        object[] parameters = new object[] { cardID, targetID };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizePlayCardToOmråde, parameters, options, sendOptions);
    }

    /// <summary>
    /// Enums travel as their member names rather than as ints, and the receiver parses them back.
    /// Renaming a member therefore changes the value sent.
    /// </summary>
    public void SendAttribute(int id, Attribute.AttrTypes type, int amount)
    {
        string attribute = type.ToString();

        object[] parameters = new object[] { id, attribute, amount };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeSetAttribute, parameters, options, sendOptions);
    }

    /// <summary>
    /// GameClient uses kommunID as an actor number into KommunControllers.
    /// </summary>
    public void SendSetStat(int kommunID, Kommun.Stats stat, int amount)
    {
        string attribute = stat.ToString();

        object[] parameters = new object[] { kommunID, attribute, amount };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeSetStat, parameters, options, sendOptions);

    }

    public void SendAddCounter(int cardID, Kommun.Stats stat, int targetValue)
    {
        string statName = stat.ToString();

        object[] parameters = new object[] { cardID, statName, targetValue };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.VisualizeAddCounter, parameters, options, sendOptions);
    }

    /// <summary>
    /// ReceiverGroup.All includes the sender, so the message also appears on the master's own
    /// console.
    /// </summary>
    public void SendToConsole(string message)
    {
        object[] parameters = new object[] { message };
        RaiseEventOptions options = new RaiseEventOptions { CachingOption = EventCaching.AddToRoomCache, Receivers = ReceiverGroup.All };
        SendOptions sendOptions = new SendOptions { Reliability = true };

        PhotonNetwork.RaiseEvent((byte)KOMMUN_CONST.RaiseEventCodes.PostInConsole, parameters, options, sendOptions);
    }
    #endregion

    /// <summary>
    /// Adds the cards stored under CardIDDatabase keys 1, 2 and 3 to the given Kommun's deck; those
    /// keys must exist for the lookups to succeed.
    /// </summary>
    public void CreateACardInDeck(Kommun k)
    {
        k.deck.AddCard(CardAsset.CardIDDatabase[1]);
        k.deck.AddCard(CardAsset.CardIDDatabase[2]);
        k.deck.AddCard(CardAsset.CardIDDatabase[3]);
    }
}
}
