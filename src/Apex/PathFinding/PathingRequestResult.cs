using System;

using Apex.Steering;
using Apex.PathFinding.MoveCost;
using Apex.DataStructures;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{	
	#region Pathing Enums

		/// <summary>
		/// What to do when the replan interval arrives.  That is whether to keep a path the same or replan.  
		/// This could possibly be a delay interval or an interval to re-path, or to just do nothing at all.
		/// In regards to the last NoReplan mode, the unit will simply move the goal if the target agent moves
		/// and thus alter the original plan everytime.
		/// </summary>
		public enum ReplanMode
		{
			/// <summary>
			/// The values are explicit so that serialized settings keep their meaning. Add new
			/// modes at the end instead of renumbering the existing ones.
			/// </summary>
			AtInterval = 0,
			Dynamic = 1,
			/// <summary>
			/// Under NoReplan no new path is built. Any change comes only from the goal moving with
			/// its target.
			/// </summary>
			NoReplan = 2,
		}

		/// <summary>
		/// The pathing engine state after it completes its job.  This is not about whether or not it got to its destination
		/// but rather if a path was found or was not (due to a complete failure, no way forward, no route at all, etc..... 
		/// there are many reasons why a path may be broken but note that this is different from blocked).
		/// </summary>
	    public enum PathingStatus
	    {
	        /// <summary>
	        /// Default status, pathing is in progress
	        /// </summary>
	        Running = 0,

			/// <summary>
			/// Path failed due to quick overpass of number of iterations in the main search loop.  This is to prevent hanging the main thread or
			/// wasting long cycles on invalid/impossible paths.  Basically a kill switch.
			/// </summary>
			Failed = 1,

			/// <summary>
			/// The supplied path request's TTL is expired, meaning it is too old to care about and may as well scrap it (the point of TTL).
			/// </summary>
			Decayed = 2,

			/// <summary>
			/// The start position supplied for this path request is outside the bounds of the grid being searched.
			/// </summary>
			StartOutsideGrid = 3,

			/// <summary>
			/// The end position is outside the bounds of the grid being searched.
			/// </summary>
			EndOutsideGrid = 4,
			
			/// <summary>
			/// Search complete and there is no route from start->end because the graph is disconnected.
			/// </summary>
			NoRouteExists = 5,
			
			/// <summary>
			/// Content of goal is a type which is declared unpathable (such as a blocker node).
			/// </summary>
			DestinationBlocked = 6,
			
			
			// ------------------------- Successful Pathing Results ------------------------

			/// <summary>
			/// Search succeeded and the complete path is included in the result.
			/// </summary>
			Complete = 7,
			

			/// <summary>
			/// The search completed however the final path cannot reach the original target
			/// </summary>
			CompletePartial = 8,
	    }

        /// <summary>
        /// The type of path request being executed
        /// </summary>
        public enum RequestType
        {
            /// <summary>
            /// Normal request intending to return and possible complete path for the request if able
            /// </summary>
            Normal = 0,

            /// <summary>
            /// Other supported path request type intending only to discover all nodes with type filters exaustively.  This is
            /// really intended for intel gathering for sophisticated AI clients to determine path information about the immediate
            /// area around them (as much as possible) without measururring everything like a normal path request attempts to do if 
            /// fulfilled.
            /// </summary>
            IntelOnly = 1
        }

		/// <summary>
		/// Delegate definition that can be used to specify a callback on replanning.  Any such callback should return
		/// the new path formed (which can be a totally new one or the existing one).
		/// </summary>
		/// <param name="unit">The unit being pathed</param>
		/// <param name="currentDestination">What the current path is supposed to lead to (in case the unit has changed or needs
		/// to recalculate to some other target)</param>
		/// <param name="path">The existing path the unit is following (can always return a new path, but this is the existing path)</param>
		/// <returns>Either a new path or the existing path by reference.  The returned value is assumed to be the updated path</returns>
		public delegate Path ReplanCallback (
			GameObject unit, 
			IPositioned currentDestination, 
            Path path
		);
		
		#endregion
}
