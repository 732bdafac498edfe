/*
 * Checks that InitArea places and sizes a ClickablePageArea from a rect, and that hover, click and
 * exit raise events carrying the area's metadata while an overlay fades in and out. The raised
 * events are logged as strings in heard, in the order they fire.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClickablePageAreaTest : GameTest
{
    readonly ClickablePageArea area;
    readonly SpriteRenderer overlay;
    readonly List<string> heard = new List<string>();

    public ClickablePageAreaTest()
    {
        area = Obj("area").AddComponent<ClickablePageArea>();
        // The rect (1, 1, 2, 1.5) gives a centre of (1 + 2/2, 1 + 1.5/2) = (2, 1.75) and a
        // collider of 2 by 1.5.
        area.InitArea(new Rect(1, 1, 2, 1.5f), "13_3");
        overlay = area.GetComponent<SpriteRenderer>();
        area.OnAreaClick += m => heard.Add("click " + m);
        area.OnAreaOver += m => heard.Add("over " + m);
        area.OnAreaExit += () => heard.Add("exit");
        EngineHost.Frame();
    }

    void PointerInAndOut()
    {
        EngineHost.PointAt(area.gameObject);
        // One frame with the pointer on the area raises "over" before the click.
        EngineHost.Frame();
        Click(area.gameObject);
        EngineHost.PointAt(new Vector3(-5, -3, 0));
    }

    [Fact]
    public void TheAreaCoversItsRectAndRaisesOverClickAndExitWithItsMetadata()
    {
        Assert.Equal(new Vector3(2, 1.75f, 0), area.transform.position);
        Assert.Equal("rect", overlay.sprite.texture.name);
        Assert.Equal(new Vector2(2, 1.5f), area.GetComponent<BoxCollider2D>().size);
        Assert.Equal(0f, overlay.color.a);
        PointerInAndOut();
        Assert.Equal(new[] { "over 13_3", "click 13_3" }, heard);
        Assert.True(overlay.color.a > 0f);
        EngineHost.Frame();
        // The exit event comes one frame after the pointer leaves, and it hides the overlay.
        Assert.Equal("exit", heard[2]);
        Assert.Equal(0f, overlay.color.a);
    }

    [Fact]
    public void WithCaptureEventsOffNothingIsRaisedAndTheOverlayStays()
    {
        // With capture turned off, no event fires and an overlay shown by hand stays visible.
        area.CaptureEvents = false;
        area.ShowOverlay(true);
        PointerInAndOut();
        EngineHost.Frame();
        Assert.Empty(heard);
        Assert.True(overlay.color.a > 0f);
    }
}
