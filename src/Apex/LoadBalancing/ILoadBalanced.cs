using System;

namespace Apex.LoadBalancing
{
    /// <summary>
    /// This should be implemented into any class that desires to participate in load balancing.  In the desired load balancing scenario, The balancer
    /// will simply call the interface method 'ExecuteUpdate', without the client having to use the existing 3 update methods Unity provides (which rely on
    /// physics updates, frame updates, etc.).  When 'ExecuteUpdate' is called, the client will perform any work necessary that usually .  The client can expect 
    /// to be ran either on the main thread (or thread running Unity main) or a spawned worker thread, depending on the balance configuration.  Thus, reliance on thread-
    /// specific statics (such as UnityEngine.Random) should be avoided).
    /// </summary>
    public interface ILoadBalanced
    {
        /// <summary>
        /// This is used primarily by the load balancer to determine if it is necessary to continue to balance this client.
        /// </summary>
        bool repeat { get; }

        /// <summary>
        /// This is the main interface method that load balanced clients should implement to support load balancing.  The load balanced client is
        /// required to do any work that would normally be performed in update methods (such as FixedUpdate, Update, LateUpdate), however, it may track
        /// 'delta' time between calls to ExecuteUpdate.
        /// </summary>
        /// <param name="deltaTime">The time passed since the last time the client was ran via ExecuteUpdate</param>
        /// <param name="nextInterval">The desired time for the next invocation of ExecuteUpdate.  If null is returned, the load balancer will
        /// fall back to default behaviour for the desired balancing scenario for determining the interval for next execution (which may also be the case when you know the most
        /// optimal interval).</param>
        /// <returns>A value indicating the suggested interval for the next invocation of ExecuteUpdate or null to let the balancer decide and fall back to default behaviours</returns>
        float? ExecuteUpdate(float deltaTime, float nextInterval);
    }
}
