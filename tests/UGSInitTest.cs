/*
 * Checks that UGSInit raises UGSInitComplete with success exactly once, within the first frame, to
 * handlers added from another component's Awake and from its Start, and never again in later
 * frames.
 */
using UnityEngine;
using Xunit;

public class UGSInitTest : GameTest
{
    class Listener : MonoBehaviour
    {
        public int awakeHeard, startHeard;
        void Awake() { FindObjectOfType<UGSInit>().UGSInitComplete += ok => { if (ok) awakeHeard++; }; }
        void Start() { FindObjectOfType<UGSInit>().UGSInitComplete += ok => { if (ok) startHeard++; }; }
    }

    [Fact]
    public void CompletionIsRaisedOnceOnTheFirstFrameToListenersOfAwakeAndStart()
    {
        Obj("UGS").AddComponent<UGSInit>();
        Listener listener = Obj("app").AddComponent<Listener>();
        // One frame runs both Awake and Start, so a count of one each means the event fired after
        // the Start subscription.
        EngineHost.Frame();
        Assert.Equal((1, 1), (listener.awakeHeard, listener.startHeard));
        EngineHost.Frames(5);
        Assert.Equal((1, 1), (listener.awakeHeard, listener.startHeard));
    }
}
