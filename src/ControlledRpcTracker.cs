/*
 * Counts callbacks against a fixed number of clients and raises OnFenceCleared when the count for
 * the current fence reaches zero. BeginRPCFence re-arms the counter to the client count, and each
 * ReceiveRPCCallback decrements it. The constructor arms the counter too, so a fence is already
 * active before any BeginRPCFence call.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using System.Linq;
public class ControlledRpcTracker
{
    private int mNumClients;
    private int mCurrFenceWaitingOnClients;

    public event System.Action OnFenceCleared;

    public ControlledRpcTracker(int aNumClients)
    {
        Debug.LogFormat("Initializing ControlledRpcTracker to {0}", aNumClients);
        mCurrFenceWaitingOnClients = mNumClients = aNumClients;
    }

    public void ReceiveRPCCallback(string aClientId, string aCallstack)
    {
        // The decrement comes before the checks, so extra callbacks push the counter below zero.
        // The logged second figure is the number received: for example, 3 clients and a counter of
        // -1 gives 3 - (-1) = 4.
        mCurrFenceWaitingOnClients--;

        if (mCurrFenceWaitingOnClients < 0)
        {
            Debug.LogErrorFormat("Received more callbacks than expected {0} {1}", mNumClients, mNumClients - mCurrFenceWaitingOnClients);
        }

        // Only the step that lands exactly on zero fires the event. Callbacks that push the
        // counter below zero do not fire it again.
        if (mCurrFenceWaitingOnClients == 0)
        {
            // Notify the owner of the callback that all callbacks for this fence are done.
            if (OnFenceCleared != null)
            {
                OnFenceCleared();
            }
        }
    }

    public void BeginRPCFence(string aClientId)
    {
        if (IsRPCFenceActive())
        {
            Debug.LogError("Attempting to Fence while previous fence is still active");
        }

        // The counter is reset even when the previous fence is still active, so that fence's
        // remaining callbacks are dropped.
        mCurrFenceWaitingOnClients = mNumClients;
    }

    public bool IsRPCFenceActive()
    {
        return mCurrFenceWaitingOnClients > 0;
    }
}
