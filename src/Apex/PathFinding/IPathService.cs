using System;
using Apex.DataStructures;
using Apex.LoadBalancing;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{
	#region Pathing Engine Contract
	
        /// <summary>
        /// Interface for the internal pathing services
        /// </summary>
        public interface IPathService : IDisposable
        {
            /// <summary>
            /// Queues a path request for processing by this pathing service instance
            /// </summary>
            /// <param name="request">The path request you are interested in receiving results for.  Consult interface for formatting/proper usage of these</param>
            void QueueRequest(IPathRequest request);

            /// <summary>
            /// Queues a path request for processing by this pathing service instance but with a given 'priority', which is just the order in which you wish
            /// the request to be executed.  This only has meaning if the path requests are queued in the same time frame.
            /// </summary>
            /// <param name="request">The path request to enqueue with priority</param>
            /// <param name="priority">An integer where to set the execution order priority, lower means it will execute first.  For few requests
            /// this won't matter, but for many requests this may avoid mass starvation for some request types</param>
            void QueueRequest(IPathRequest request, int priority);
        }
		
	#endregion
}
