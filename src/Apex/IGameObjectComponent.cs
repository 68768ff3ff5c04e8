/*
 * Exposes the Unity GameObject that an implementing object belongs to.
 */
using UnityEngine;

namespace Apex
{
    public interface IGameObjectComponent
    {
        GameObject gameObject { get; }
    }
}
