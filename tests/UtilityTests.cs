/*
 * Tests small helpers: a tick-driven mover, an object that removes itself unless its network
 * library is PUN2 or later, marker names, the values kept by inspector attributes, and dragging a
 * card with the mouse.
 */
using System;
using elnotec.Utilities;
using elnotec.Utilities.GUIUtilities;
using elnotec.Utilities.Networking;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZENDARIX;
using ZENDARIX.UI;

public class UtilityTests : GameTest
{
    [Fact]
    public void TickMoverTurnsOnEachNetTickAndShowsTheFrameId()
    {
        TextMesh text = Find("TickMover/TickText").GetComponent<TextMesh>();
        Transform mover = Find("TickMover").transform;
        // The frame id is read from the label, and after three frames it must have risen by
        // exactly one while the z angle has fallen by 21.6 degrees.
        int frameId = int.Parse(text.text);
        float angle = mover.eulerAngles.z;
        for (int i = 0; i < 3; i++) Engine.RunFrame();
        Assert.Equal((frameId + 1).ToString(), text.text);
        Assert.Equal(angle - 21.6f, mover.eulerAngles.z, 2);
    }

    [Fact]
    public void AutoDestroyWrongNetLibKeepsOnlyObjectsForPun2()
    {
        // Each object is created inactive so that netLib is set before the component runs; after
        // one frame, Unity's bool conversion is false for a destroyed object, so only values from
        // PUN2 upward survive.
        foreach (AutoDestroyWrongNetLib.NetLib netLib in Enum.GetValues(typeof(AutoDestroyWrongNetLib.NetLib)))
        {
            var go = new GameObject(netLib.ToString());
            go.SetActive(false);
            go.AddComponent<AutoDestroyWrongNetLib>().netLib = netLib;
            go.SetActive(true);
            Engine.RunFrame();
            Assert.Equal(netLib >= AutoDestroyWrongNetLib.NetLib.PUN2, (bool)go);
        }
    }

    [Fact]
    public void MarkerNameTypeResolvesNamesAndFallsBackToIndexOne()
    {
        // Built from the enum, the name is the enum's name and the hash is that name's hash; an
        // unknown name maps to Custom but keeps its own hash.
        var fromEnum = new MarkerNameType(MarkerType.None);
        Assert.Equal("None", fromEnum.name);
        Assert.Equal("None".GetHashCode(), fromEnum.hash);
        Assert.Equal(MarkerType.None, new MarkerNameType("None").type);
        var unknown = new MarkerNameType("Okänd");
        Assert.Equal(MarkerType.Custom, unknown.type);
        Assert.Equal("Okänd".GetHashCode(), unknown.hash);
    }

    [Fact]
    public void TheInspectorAttributesHoldTheirValues()
    {
        // The integer bounds are stored as floats, and ValueTypeAttribute defaults its width to
        // 48.
        var showIf = new ShowIfInterfaceAttribute(typeof(IClickable), "tips", 1, 5);
        Assert.Equal((typeof(IClickable), "tips", 1f, 5f), (showIf.type, showIf.tooltip, showIf.min, showIf.max));
        Assert.Equal(48f, new ValueTypeAttribute("kr").width);
    }

    [Fact]
    public void APressedHandCardFollowsTheMouseUntilReleasedAndATableCardDoesNot()
    {
        // While pressed, a hand card moves to the mouse each frame; after release it stays where
        // it last was.
        StartGame();
        int centrum = Draw("Centrum");
        CardVisual card = Visual(centrum);
        Interactable interactable = card.GetComponent<Interactable>();
        var press = new PointerEventData(EventSystem.current);
        interactable.OnPointerDown(press);
        Input.mousePosition = new Vector3(123, 45);
        Engine.RunFrame();
        Assert.Equal(new Vector3(123, 45), card.transform.position);
        interactable.OnPointerUp(press);
        Input.mousePosition = new Vector3(-5, -5);
        Engine.RunFrame();
        Assert.Equal(new Vector3(123, 45), card.transform.position);

        // Once the card has been dragged onto plats C, pressing it no longer moves it.
        card.transform.localPosition = Vector3.zero;
        Drag(centrum, PlatsID("Plats_C"));
        Vector3 onTable = card.transform.position;
        interactable.OnPointerDown(press);
        Engine.RunFrame();
        Assert.Equal(onTable, card.transform.position);
    }
}
