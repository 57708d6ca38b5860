/*
 * Holds the Photon event codes and player custom-property keys that clients and the master must
 * agree on.
 */
using UnityEngine;

namespace ZENDARIX
{
public class KOMMUN_CONST
{

    /// <summary>
    /// Codes are cast to byte for RaiseEvent, so they must stay within 0–255. Unnumbered members
    /// count on from the previous one, so RequestEndDrag is 4 and VisualizeAddCounter is 106.
    /// </summary>
    public enum RaiseEventCodes:int {
        Empty,
        RequestPreviewCardViz,
        RequestDraw,
        RequestEndTurn,
        RequestEndDrag,
        SendPlatsID = 80,
        VisualizeDrawCard = 100,
        VisualizeStartTurn,
        VisualizePlayOmrådeToPlats,
        VisualizePlayCardToOmråde,
        VisualizeSetAttribute,
        VisualizeSetStat,
        VisualizeAddCounter,
        PostInConsole = 180,
        AdminAddCardToDeck = 196,
        AdminCreateACard = 197,
        AdminCreateACardRequest = 198,
        END = 199
    }

    public const string PLAYER_READY = "playerReady";
    public const string PLAYER_KOMMUNNAME = "kommunName";
    public const string PLAYER_AVATAR = "playerAvatar";
}
}
