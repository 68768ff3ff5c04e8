// Replacement for the path-finding plug-in: the walkability grid sampled from the scene's colliders, and A* over it.
using System;
using System.Collections;
using System.Collections.Generic;
using Apex.PathFinding;
using Apex.Services;
using UnityEngine;

namespace Apex.WorldGeometry
{
    /// <summary>
    /// A grid of square cells lying flat over the map. The scene sets: origin (centre of the first
    /// cell, column 0 row 0), columns (cells along +x), rows (cells along -z: row r lies at
    /// origin.z - r * cellSize, as the map's rows do) and cellSize. A cell is walkable when a collider
    /// on the terrain layer lies under its centre and none on the blocks layer stands on it.
    /// Rows beyond the map's last row find no terrain and stay blocked, so rows may be generous.
    /// </summary>
    public class GridComponent : MonoBehaviour
    {
        public Vector3 origin = new Vector3(-14.5f, 0f, 22f);
        public int columns = 30;
        public int rows = 40;
        public float cellSize = 1f;

        private bool[] walkable;

        public void Initialize(int maxMillisecondsPerFrame, Action<GridComponent> done)
        {
            walkable = new bool[columns * rows];
            for (int i = 0; i < walkable.Length; i++)
            {
                Sample(i);
            }
            GridManager.instance.grid = this;
            done(this);
        }

        /// <summary>
        /// Samples the cells whose centres lie inside the bounds (x and z) one frame later, when
        /// objects destroyed in this frame are gone.
        /// </summary>
        internal IEnumerator Resample(Bounds bounds, Action done)
        {
            yield return null;
            for (int i = 0; i < walkable.Length; i++)
            {
                Vector3 p = Centre(i);
                if (p.x >= bounds.min.x && p.x <= bounds.max.x && p.z >= bounds.min.z && p.z <= bounds.max.z)
                {
                    Sample(i);
                }
            }
            done();
        }

        private void Sample(int i)
        {
            Ray down = new Ray(Centre(i) + new Vector3(0f, 50f, 0f), new Vector3(0f, -1f, 0f));
            RaycastHit hit;
            walkable[i] = Physics.Raycast(down, out hit, 100f, Layers.terrain)
                && !Physics.Raycast(down, out hit, 100f, Layers.blocks);
        }

        private Vector3 Centre(int i)
        {
            return new Vector3(origin.x + (i % columns) * cellSize, origin.y, origin.z - (i / columns) * cellSize);
        }

        private int IndexOf(Vector3 p)
        {
            int c = Mathf.Clamp(Mathf.FloorToInt((p.x - origin.x) / cellSize + 0.5f), 0, columns - 1);
            int r = Mathf.Clamp(Mathf.FloorToInt((origin.z - p.z) / cellSize + 0.5f), 0, rows - 1);
            return r * columns + c;
        }

        private bool Walkable(int c, int r)
        {
            return c >= 0 && c < columns && r >= 0 && r < rows && walkable[r * columns + c];
        }

        /// <summary>
        /// A* from the cell of 'from' to the cell of 'to' over walkable cells (8 neighbours, a diagonal
        /// step only where both cells beside it are walkable). A blocked goal is replaced by the
        /// nearest walkable cell (the one nearer to the start among equals). The path holds the cell
        /// centres after the start cell; its last point is 'to' itself when the goal cell is walkable.
        /// Returns null when no route exists.
        /// </summary>
        public Path FindPath(Vector3 from, Vector3 to)
        {
            int start = IndexOf(from);
            int goal = IndexOf(to);
            bool goalWalkable = walkable[goal];
            if (!goalWalkable)
            {
                goal = NearestWalkable(goal, start);
                if (goal < 0)
                {
                    return null;
                }
            }

            int[] cost = new int[walkable.Length];
            int[] cameFrom = new int[walkable.Length];
            for (int i = 0; i < cost.Length; i++)
            {
                cost[i] = int.MaxValue;
            }
            PriorityQueue<int, int> open = new PriorityQueue<int, int>();
            cost[start] = 0;
            open.Enqueue(start, Heuristic(start, goal));
            int cur;
            int priority;
            while (open.TryDequeue(out cur, out priority) && cur != goal)
            {
                if (priority > cost[cur] + Heuristic(cur, goal))
                {
                    continue; // an outdated entry
                }
                int cc = cur % columns;
                int cr = cur / columns;
                for (int dr = -1; dr <= 1; dr++)
                {
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        bool diagonal = dc != 0 && dr != 0;
                        if ((dc == 0 && dr == 0) || !Walkable(cc + dc, cr + dr)
                            || (diagonal && (!Walkable(cc + dc, cr) || !Walkable(cc, cr + dr))))
                        {
                            continue;
                        }
                        int next = (cr + dr) * columns + cc + dc;
                        int nextCost = cost[cur] + (diagonal ? 14 : 10);
                        if (nextCost < cost[next])
                        {
                            cost[next] = nextCost;
                            cameFrom[next] = cur;
                            open.Enqueue(next, nextCost + Heuristic(next, goal));
                        }
                    }
                }
            }
            if (cost[goal] == int.MaxValue)
            {
                return null;
            }

            Path path = new Path();
            for (int i = goal; i != start; i = cameFrom[i])
            {
                path.Insert(0, Centre(i));
            }
            if (goalWalkable)
            {
                if (path.Count > 0)
                {
                    path.RemoveAt(path.Count - 1);
                }
                path.Add(to);
            }
            return path;
        }

        private int Heuristic(int a, int b)
        {
            int dc = Math.Abs(a % columns - b % columns);
            int dr = Math.Abs(a / columns - b / columns);
            return 10 * Math.Max(dc, dr) + 4 * Math.Min(dc, dr);
        }

        private int NearestWalkable(int goal, int start)
        {
            int best = -1;
            for (int i = 0; i < walkable.Length; i++)
            {
                if (walkable[i] && (best < 0 || Distance2(i, goal) < Distance2(best, goal)
                    || (Distance2(i, goal) == Distance2(best, goal) && Distance2(i, start) < Distance2(best, start))))
                {
                    best = i;
                }
            }
            return best;
        }

        private int Distance2(int a, int b)
        {
            int dc = a % columns - b % columns;
            int dr = a / columns - b / columns;
            return dc * dc + dr * dr;
        }
    }

    /// <summary>
    /// Holds the grid that the last GridComponent.Initialize registered.
    /// </summary>
    public class GridManager
    {
        public static readonly GridManager instance = new GridManager();

        internal GridComponent grid;

        /// <summary>
        /// Samples again the cells inside the bounds, then calls done.
        /// </summary>
        public void Update(Bounds bounds, int maxMillisecondsPerFrame, Action done)
        {
            if (grid == null)
            {
                done();
                return;
            }
            grid.StartCoroutine(grid.Resample(bounds, done));
        }
    }

    /// <summary>
    /// Marks a collider's object (all of it, or only a sub-area) as a place units may not be sent to.
    /// </summary>
    public class InvalidDestinationComponent : MonoBehaviour
    {
        public bool entireTransform;
        public Bounds onlySubArea;
    }
}
