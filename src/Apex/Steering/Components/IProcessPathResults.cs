using Apex.PathFinding;

namespace Apex.Steering.Components
{
    /// <summary>
    /// This interface represents callbacks that can be inserted into the SteerForPathComponent such that they are interested in intercepting
    /// results.  This can be used for things such as grid based and avoidance components or because they are based by way of the path results on various
    /// agents.
    /// </summary>
    public interface IProcessPathResults
    {
        /// <summary>
        /// The relative order to give this interceptor within the horde of interceptors.  This means an oredring on this value, if its lower
        /// will get called before many other values..
        /// </summary>
        int processingOrder { get; }

        /// <summary>
        /// The method in which clients get their callback, which results in systems triggering respective actions based
        /// on path results and the state of the item queuing up requests.
        /// </summary>
        /// <param name="result">The path results that were just processed</param>
        /// <param name="steerer">The steering administrator actually executing the pathing logic (and by way of which clients could access its state)</param>
        bool HandleResult(PathResult result, SteerForPathComponent steerer);
    }
}
