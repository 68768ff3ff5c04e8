using System;
using Apex.PathFinding.MoveCost;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{
    /// <summary>
    /// A path node that leads through a portal to its partner node.
    /// </summary>
    public interface IPortalNode : IPathNode, IGridCell, IPositioned
    {
        /// <summary>
        /// The portal this node belongs to.
        /// </summary>
        GridPortal portal { get; }

        /// <summary>
        /// The node at the other end of the portal.
        /// </summary>
        IPortalNode partner { get; }

        /// <summary>
        /// Heuristics and cost take the move cost provider as an argument, so the same node can
        /// serve requests that use different providers.
        /// </summary>
        int GetHeuristic(IPathNode goal, IMoveCost moveCostProvider);

        /// <summary>
        /// This overload estimates from the given node instead of from this one.
        /// </summary>
        int GetHeuristic(IPathNode node, IPathNode goal, IMoveCost moveCostProvider);

        int GetCost(IPositioned from, IPositioned to, IMoveCost costProvider);

        /// <summary>
        /// Moves the unit through the portal.
        /// </summary>
        /// <param name="unit">The unit to move</param>
        /// <param name="to">The destination</param>
        /// <param name="callWhenComplete">Called once the portal action has finished</param>
        /// <returns>The grid on the far side of the portal</returns>
        IGrid Execute(Transform unit, IPositioned to, Action callWhenComplete);
    }
}
