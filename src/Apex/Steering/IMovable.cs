using Apex.DataStructures;
using Apex.PathFinding;
using System;
using UnityEngine;

namespace Apex.Steering
{
    /// <summary>
    /// An agent contract specfically for the Apex automated pathing/steering administration, which
    /// many may find useful, but this in not required to use more specific components of the engine
    /// (which attempt to be as agnostic and non-coupled as possible).  This interface basically contains
    /// common elements to describe how something can be moved via the provided steering admin components.
    /// </summary>
    public interface IMovable
    {
        /// <summary>
        /// Currently active path that the unit is following.  This may be null if there is no assigned path.
        /// </summary>
        Path currentPath { get; }

        /// <summary>
        /// This is the actual collection of waypoints to use, which may be altered from the path (such as bringing in the first waypoint and cutting path)
        /// or custom supplied waypoints.
        /// </summary>
        IIterable<Vector3> currentWaypoints { get; }

        /// <summary>
        /// The final target position of the current order, this may stay the original target when a unit is just moving toward a position,
        /// however, it may change, which is why we can't use the last path node as target because the agent would jerk back and forth
        /// as the path changes, rather than moving toward a fixed position.  This matters when the goal node doesn't equal the intersection
        /// of the final position (like with raycast placed path nodes for example)
        /// </summary>
        Nullable<Vector3> finalDestination { get; }
        
        /// <summary>
        /// This is the next node position that the agent is trying to reach.  This is not the same as the final destination, which can be the same
        /// however, this will be the positon of the first waypoint (even if the first waypoint is also the final destination)
        /// would
        /// </summary>
        Nullable<Vector3> nextNodePosition { get; }

        /// <summary>
        /// The main interface method for an IMovable.  By calling this method, it will seek to position the agent on a given target position,
        /// regardless of availability of path to it and even if some 'path' exists in advance, therefore a single straight-line segment path is
        /// conjured up to that position (technically 2 waypoints, the start position - which will likely be filtered - and the final supplied position)
        /// </summary>
        /// <param name="position">The final position to move to</param>
        /// <param name="append">Whether to append the current active path or replace it.  In the case that the unit isn't currently moving, it doesn't matter.</param>
        void MoveTo(Vector3 position, bool append);

        /// <summary>
        /// Supplies a path for an agent to 'go along', basically meaning move along the coordinates of the waypoints.  Clearly
        /// this path can either adhere to collision details or makes just be some arbi-trary, ad-hoc created path completely
        /// independent of an obstacle grid.
        /// </summary>
        /// <param name="path">The path to follow</param>
        void MoveAlong(Path path);

        /// <summary>
        /// This overload of 'MoveAlong' allows you to specify a callback that the movement components call when they need to replan
        /// their path due to some change requiring dynamic modification to the path.  Client does not need to callback into SteeringAdmin
        /// with the updated path, instead your method simply needs to return the NEW path that should be used (which in the simplest case, can
        /// just be the same path).  If you do not with to specify a callback, use MoveAlong(path) overload.
        /// </summary>
        /// <param name="path">The starting path to follow</param>
        /// <param name="onReplan">The callback that will be called to request when replanning is needed.  This will then give client opportunity
        /// to modify and return the desired path</param>
        void MoveAlong(Path path, ReplanCallback onReplan);
        
        /// <summary>
        /// This enables responses to MoveAlong and MoveTo
        /// Usually called when recovering from being dead
        /// </summary>
        void EnableMovementOrders();

        /// <summary>
        /// This disables responses to MoveAlong and MoveTo
        /// Usually called when a unit is dead
        /// </summary>
        void DisableMovementOrders();
    }
}
