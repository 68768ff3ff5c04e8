using UnityEngine;

namespace Apex
{
    /// <summary>
    /// Tells dependent components they should re-evaluate state after they change.
    /// </summary>
    public interface ISupportRuntimeStateChange
    {
        /// <summary>
        /// Call this after changing settings at runtime so dependent state is recomputed.
        /// </summary>
        void ReevaluateState();
    }
}
