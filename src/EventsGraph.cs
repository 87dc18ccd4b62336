using System.Collections.Generic;

// This class represents a directed graph using adjacency list representation  
public class EventsGraph
{
    private readonly int numNodes;
    private readonly List<List<int>> adj;

    public EventsGraph(int numNodes)
    {
        this.numNodes = numNodes;
        this.adj = new List<List<int>>(numNodes);

        for (int i = 0; i < numNodes; ++i)
        {
            adj.Add(new List<int>());
        }
    }

    /// <summary>
    /// No range check; source must be below the node count given to the constructor.
    /// </summary>
    internal void AddDependency(int source, int dest)
    {
        adj[source].Add(dest);
    }

    internal bool IsCyclic()
    {
        // visited skips nodes already fully explored; recStack marks the current DFS path, and
        // reaching a node on it means a cycle.
        bool[] visited = new bool[numNodes];
        bool[] recStack = new bool[numNodes];

        // Call the recursive helper function to 
        // detect cycle in different DFS trees 
        for (int i = 0; i < numNodes; ++i)
        {
            if (IsCyclicUtil(i, visited, recStack))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsCyclicUtil(int i, bool[] visited, bool[] recStack)
    {
        // Checked before visited because a node on the current path is also visited; the other
        // order would never find a cycle.
        if (recStack[i])
        {
            return true;
        }

        if (visited[i])
        {
            return false;
        }

        // Mark the current node as visited and part of recursion stack 
        visited[i] = true;
        // Recursion depth can reach the node count on a long chain.
        recStack[i] = true;
        // Recur for all the vertices adjacent to this vertex 
        List<int> children = adj[i];

        foreach (int c in children)
        {
            if (IsCyclicUtil(c, visited, recStack))
            {
                return true;
            }
        }

        // remove the vertex from recursion stack 
        recStack[i] = false;
        return false;
    }
}
