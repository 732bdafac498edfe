/*
 * Tests how mouse input reaches MouseEventSystem components. Each target is a two-unit button with
 * its own MouseEventSystem, and every event it raises is appended to one shared list as "name
 * TYPE". The first test checks that list in order through a click, a disabled collider and a drag
 * from one target to another. The second test checks that a disabled MouseEventSystem raises
 * nothing.
 */
using System.Collections.Generic;
using EduUtils.Events;
using UnityEngine;
using Xunit;

public class MouseEventProccessorTest : GameTest
{
    readonly List<string> events = new List<string>();

    GameObject Target(string name, float x, float z)
    {
        GameObject go = Button(name, new Vector3(x, 0, z), null, 2f);
        // The shared log holds the events of all targets in the order they were raised, so the
        // assertions check order across targets as well as within one.
        go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
        return go;
    }

    [Fact]
    public void TheNearestEnabledColliderGetsDownUpAndClickedAndAMoveSendsOverAndExit()
    {
        // The targets named back and front overlap at x 0 and differ only in z. The assertions
        // expect front, at z -1, to receive the events. The target named other stands apart at x
        // 5.
        GameObject back = Target("back", 0, 0), front = Target("front", 0, -1), other = Target("other", 5, 0);
        // With move capture on, the expected logs below also include OVER and EXIT entries.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Click(front);
        Assert.Equal(new[] { "front OVER", "front DOWN", "front UP", "front CLICKED" }, events);
        events.Clear();
        // After front's collider is disabled and a frame runs, the next click lands on back, and
        // front first gets an EXIT.
        front.GetComponent<BoxCollider2D>().enabled = false;
        EngineHost.Frame();
        Click(back);
        Assert.Equal(new[] { "front EXIT", "back OVER", "back DOWN", "back UP", "back CLICKED" }, events);
        events.Clear();
        // Here the button is pressed over back, the pointer moves to other and the button is
        // released there. DOWN and EXIT go to back, OVER and UP go to other, and no one gets a
        // CLICKED.
        EngineHost.MouseDown();
        EngineHost.Frame();
        EngineHost.PointAt(other);
        EngineHost.MouseUp();
        EngineHost.Frame();
        Assert.Equal(new[] { "back DOWN", "back EXIT", "other OVER", "other UP" }, events);
    }

    [Fact]
    public void ADisabledEventSystemRaisesNothing()
    {
        GameObject only = Target("only", 0, 0);
        // Only the component is disabled, and the collider stays on, so the empty log shows the
        // event system itself blocks the events.
        only.GetComponent<MouseEventSystem>().enabled = false;
        Click(only);
        Assert.Empty(events);
    }
}
