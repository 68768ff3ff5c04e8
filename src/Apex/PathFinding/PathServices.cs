using System.Collections;

namespace Apex.PathFinding
{
	/// <summary>
	/// Simple interface for a pathing engine.  Currently, the only two implementing classes are AStarPathingEngine and 
	/// JPSPathingEngine.  Those should be sufficient(they are quite general).
	/// </summary>
	public interface IPathingEngine
	{
		/// <summary>
		/// This is the simpler of the two methods which will attempt to perform this path request on the callers
		/// thread.  At first you would think that this would be the preferred method which implements the pathing 
		/// async aspect outright myself, using threads or Unity coroutines, but that would be a mistake.  A pathing service
		/// is what you should use to process path in parallel, if you wish.
		/// </summary>
		/// <param name="request">The path request that you are interested in the results of</param>
		void ProcessRequest (IPathRequest request);

		/// <summary>
		/// This method returns a coroutine proper.  It within are node searching and filtering.  This is intented for use with 
		/// Unity's coroutine system which allows you to seamlessly operate on the main thread, while reaping the rewards of not
		/// blocking it since you can break up operations over several frames.  It is up to the caller to actually turn the returned
		/// result into a Unity coroutine (it being a simple IEnumerator).  Thats it, via StartCoroutine() can probably do the trick.
		/// </summary>
		/// <param name="request">The path request whose path results you are interested in</param>
		/// <returns>An iterator suitable for module a coroutine</returns>
		IEnumerator ProcessRequestCoroutine (IPathRequest request);
	}
			
	/// <summary>
	/// Simple contract requiring implementors get a chance to consume path results, regardless of whether or not they 
	/// have a custom delegate or are the default implementation.  This is intended for clients to receive path results
	/// from and to let the engine determine how to consume it (whether to pump it from a worker thread to the main thread or
	/// what have you).
	/// </summary>
	public interface INeedPath
	{	
        /// <summary>
        /// This may be called off the Unity main thread when requests go through a path service.
        /// Implementations that touch Unity objects should move that work to the main thread, for
        /// example through IMarshaller.
        /// </summary>
        void ConsumePathResult(PathResult result);
	}

    /// <summary>
    /// Checker for whether a given request path is immediately passable (pretty clearly obvious when you think of it)
    /// </summary>
    public interface IDirectPather
    {
        /// <summary>
        /// What this method is used for is a direct pathable test, by which some implementors may discern whether some pathable target is
        /// some form of direct pathable already (this is generic to all algorithms, which may exploit optimizations like this).  Such cases would
        /// be when there is no barrier between start and end nodes (all adjacent to them for example).  Doing so here allows us to take a faster
        /// path for resolving the solutions since we don't rely on the algorithm to discern this situation (which may require searching).
        /// In the case of a successful test, we fill a successful result for the result and finish.
        /// </summary>
        /// <param name="req">The request you are interesting in determining whether or not it is already designated as direct pathable</param>
        /// <returns>The final path request (possibly the one given, possibly altered in the case that a direct path was found or something)</returns>
        IPathRequest ResolveDirectPath(IPathRequest req);
    }

    /// <summary>
    /// Factory for creating a path smoother
    /// </summary>
    public interface IPathSmootherFactory
    {
        /// <summary>
        /// Creates a path smoother ready for use
        /// </summary>
        /// <returns>A ready for use smoother</returns>
        ISmoothPaths CreateSmoother();
    }
}
