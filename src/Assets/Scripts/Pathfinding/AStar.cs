using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// A* handles finding shortest path from A to B
    /// </summary>
    public class AStar
    {
        /// <summary>
        /// Class for location in "grid"
        /// </summary>
        public class Node
        {
            /// <summary>
            /// Distance from Start to CurrentNode
            /// </summary>
            public float GScore { get; set; }
            /// <summary>
            /// GScore + Distance to End
            /// </summary>
            public float FScore { get; set; }
            /// <summary>
            /// Position of this node
            /// </summary>
            public Vector2 Position { get; private set; }
            /// <summary>
            /// Node this node was reached from
            /// </summary>
            public Node CameFrom { get; set; }

            /// <summary>
            /// Node constructor
            /// </summary>
            /// <param name="position">Position of this node</param>
            public Node(Vector2 position)
            {
                Position = position;
            }
        }

        List<Node> nodes;

        Dictionary<Node, HashSet<Node>> connections;

        public AStar()
        {
            nodes = new List<Node>();
            connections = new Dictionary<Node, HashSet<Node>>();
        }


        /// <summary>
        /// Seek a path from one node to another
        /// </summary>
        /// <param name="start">Start node</param>
        /// <param name="goal">End node</param>
        /// <returns>A list of Vector2 representing a possible path between two points</returns>
        public List<Vector2> SeekPath(Node start, Node goal)
        {
            var closedNodes = new HashSet<Node>();
            var openNodes = new List<Node>();
            start.CameFrom = null;

            start.GScore = 0;
            start.FScore = start.GScore + HeuristicCostEstimate(start, goal);
            openNodes.Add(start);

            while (openNodes.Count > 0)
            {
                var current = openNodes.First();

                if (current == goal)
                {
                    return ReconstructPath(goal);
                }
                else
                {
                    openNodes.RemoveAt(0);
                    closedNodes.Add(current);

                    foreach (var neighbor in NeighborNodes(current))
                    {
                        //already checked
                        if (closedNodes.Contains(neighbor))
                            continue;

                        var tentativeGScore = current.GScore + HeuristicCostEstimate(current, neighbor);

                        //newly found or better
                        if (!openNodes.Contains(neighbor) || tentativeGScore < neighbor.GScore)
                        {
                            neighbor.CameFrom = current;
                            neighbor.GScore = tentativeGScore;
                            neighbor.FScore = neighbor.GScore + HeuristicCostEstimate(neighbor, goal);

                            openNodes.Add(neighbor);
                            openNodes.Sort((a, b) => a.GScore.CompareTo(b.GScore));
                        }
                    }
                }
            }

            //Fail!
            return null;
        }

        /// <summary>
        /// Add connection between two positions
        /// </summary>
        /// <param name="from">Node this connection is from</param>
        /// <param name="to">Node this connection is to</param>
        /// <param name="bidirectional">True if connection is bidirectional</param>
        public void AddConnection(Vector2 from, Vector2 to, bool bidirectional)
        {
            var fromNode = GetOrCreateNode(from);
            var toNode = GetOrCreateNode(to);

            connections[fromNode].Add(toNode);

            if (bidirectional)
                connections[toNode].Add(fromNode);
        }

        /// <summary>
        /// Get Node at given Vector2 or create it if this is the first time someone has asked us for it
        /// </summary>
        /// <param name="position">Vector2 for looking a Node</param>
        /// <returns>Node found or created</returns>
        Node GetOrCreateNode(Vector2 position)
        {
            var node = nodes.FirstOrDefault(n => n.Position == position);
            if (node == null)
            {
                node = new Node(position);
                nodes.Add(node);
                connections[node] = new HashSet<Node>();
            }
            return node;
        }

        /// <summary>
        /// Reconstruction of path, goes back to goal
        /// </summary>
        /// <param name="currentNode">Current node (just add this to the list)</param>
        /// <returns>List of Vector2 representing path to goal</returns>
        List<Vector2> ReconstructPath(Node currentNode)
        {
            var path = new List<Vector2>();
            while (currentNode != null)
            {
                path.Insert(0, currentNode.Position);
                currentNode = currentNode.CameFrom;
            }
            return path;
        }

        public IEnumerable<Node> Nodes
        {
            get { return nodes; }
        }

        IEnumerable<Node> NeighborNodes(Node node)
        {
            return connections[node];
        }

        float HeuristicCostEstimate(Node start, Node goal)
        {
            return Vector2.Distance(start.Position, goal.Position);
        }

#if UNITY_EDITOR
        public void GizmoDrawConnections()
        {
            foreach(var kvp in connections)
            {
                foreach(var node in kvp.Value)
                {
                    Gizmos.DrawLine(kvp.Key.Position, node.Position);
                    Gizmos.DrawCube(kvp.Key.Position, Vector3.one * 0.1f);
                    Gizmos.DrawCube(node.Position, Vector3.one * 0.1f);
                }
            }
        }
#endif
    }
}
