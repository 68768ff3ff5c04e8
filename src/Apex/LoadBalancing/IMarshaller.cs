using System;

namespace Apex.LoadBalancing
{
    /// <summary>
    /// This interface is a sort of escape hatch or service locator to get some method to execute on the main thread
    /// (Unity thread) when Unity has such limitations.  For example, coroutines cannot be ran outside of the main thread,
    /// thus, if your client is balanced, doesn't have its HandleCoroutine method called, but does wish to use coroutines it
    /// may call the 'ExecuteOnMainThread' method with whatever it wishes to run a coroutine (which may simply be starting a coroutine, 
    /// or a bit more complex).
    /// </summary>
    public interface IMarshaller
    {
        /// <summary>
        /// This method simply takes an Action as parameter and will execute it as soon as possible on the Unity main thread.  This may only
        /// be useful as an 'escape hatch' as previously described (for such things as coroutines).  Your load balanced client should NOT
        /// offload all it's work via this method, but rather only when it requires specific main-thread-only actions.
        /// </summary>
        /// <param name="a">Action to execute on the main unity thread</param>
        void ExecuteOnMainThread(Action a);
    }
}
