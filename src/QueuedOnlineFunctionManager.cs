/*
 * Holds RPC calls in first-in, first-out order and releases them one at a time. Each dequeue opens
 * a fence in the tracker and resets that client's callback counter before the call runs on its
 * OnlinePlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class QueuedOnlineFunctionManager
{
	private ControlledRpcTracker tracker;
	private struct QueuedFunction
	{
		public OnlinePlayer callOn;
		public string clientID;
		public string data;
	}
	private Queue<QueuedFunction> queuedRPCs = new Queue<QueuedFunction>();

	public QueuedOnlineFunctionManager(ControlledRpcTracker aTracker)
	{
		tracker = aTracker;
	}

	public void Enqueue(OnlinePlayer aCallOn, string aClientId, string aData)
	{
		queuedRPCs.Enqueue(new QueuedFunction
		{
			callOn = aCallOn,
			clientID = aClientId,
			data = aData,
		});
	}

	public int GetQueuedCount()
	{
		return queuedRPCs.Count;
	}

	public bool HasControlledQueue()
	{
		return queuedRPCs.Count > 0;
	}

	public void DequeueAndCallControlled()
	{
		// Callers must check HasControlledQueue first, because Queue.Dequeue throws on an empty
		// queue.
		QueuedFunction queued = queuedRPCs.Dequeue();
		tracker.BeginRPCFence(queued.clientID);
		GeneralManager.Instance.ResetRpcCallbackCounter(queued.clientID, false);
		queued.callOn.CallRpcCallFunc(queued.data);
	}
}
