/*
 * Checks that the continuation links between ModEvent entries contain no loop.
 * ValidateContinuities gives each distinct upper-cased event name a dense integer index and
 * records one from-to edge per non-empty continuation. It then builds an EventsGraph sized to the
 * number of distinct names, adds those edges, and returns the negation of IsCyclic. Test builds a
 * fixed four-node graph and logs whether it contains a cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CycleDetector
{
    internal static void Test()
    {
        // Edges 0→1→2→0 form a loop and 3→3 is a self-loop, so IsCyclic returns true and the first
        // message is logged.
        EventsGraph g = new EventsGraph(4);
        g.AddDependency(0, 1);
        g.AddDependency(0, 2);
        g.AddDependency(1, 2);
        g.AddDependency(2, 0);
        g.AddDependency(2, 3);
        g.AddDependency(3, 3);

        if (g.IsCyclic())
        {
            Debug.Log("Graph contains cycle");
        }
        else
        {
            Debug.Log("Graph doesn't contain cycle");
        }
    }

    internal static bool ValidateContinuities(List<ModEvent> events)
    {
        // Next free node index. It finishes equal to eventNameToListIdx.Count, which sizes the
        // graph below.
        int mapIdx = 0;
        Dictionary<string, int> eventNameToListIdx = new Dictionary<string, int>();
        List<KeyValuePair<int, int>> fromTo = new List<KeyValuePair<int, int>>();

        for (int i = 0; i < events.Count; ++i)
        {
            ModEvent modEvent = events[i];
            // Names are compared upper-cased, so "a" and "A" map to the same node.
            string name = modEvent.EventName.ToUpper();

            // Events with no continuation, and secret endings, add no node here. They still get
            // one if another event names them as a continuation.
            if (!ModHelpers.HasContinuation(modEvent))
            {
                continue;
            }

            if (modEvent.IsSecretEnding())
            {
                continue;
            }

            int modEventIdx = 0;
            if (eventNameToListIdx.ContainsKey(name))
            {
                modEventIdx = eventNameToListIdx[name];
            }
            else
            {
                modEventIdx = mapIdx++;
                eventNameToListIdx.Add(name, modEventIdx);
            }

            for (int j = 0; j < modEvent.continuations.Length; ++j)
            {
                string continuationName = modEvent.continuations[j];

                if (string.IsNullOrEmpty(continuationName))
                {
                    continue;
                }

                string nameUpper = continuationName.ToUpper();
                int continuationIdx = 0;
                if (eventNameToListIdx.ContainsKey(nameUpper))
                {
                    continuationIdx = eventNameToListIdx[nameUpper];
                }
                else
                {
                    // A target gets an index the first time it is seen, even if it never appears
                    // as a source. For example, A→B alone gives A=0 and B=1.
                    continuationIdx = mapIdx++;
                    eventNameToListIdx.Add(nameUpper, continuationIdx);
                }

                fromTo.Add(new KeyValuePair<int, int>(modEventIdx, continuationIdx));
            }
        }

        // The graph is built only after every name is indexed, because EventsGraph needs its node
        // count up front and AddDependency indexes preallocated lists.
        EventsGraph g = new EventsGraph(eventNameToListIdx.Count);

        foreach (KeyValuePair<int, int> kp in fromTo)
        {
            g.AddDependency(kp.Key, kp.Value);
        }

        // if it's cyclic, it returns false
        return !g.IsCyclic();
    }
}
