// Replacement for the path-finding plug-in: service access, layer masks and camera raycasts.
using Apex.Units;
using UnityEngine;

namespace Apex.Services
{
    public static class GameServices
    {
        public static readonly GameStateManager gameStateManager = new GameStateManager();
    }

    public class GameStateManager
    {
        public readonly UnitSelection unitSelection = new UnitSelection();
    }

    /// <summary>
    /// The layers the scene puts things on: units 8, blocks 9 (buildings, walls, trees), terrain 10 (ground).
    /// </summary>
    public static class Layers
    {
        public static LayerMask units = 1 << 8;
        public static LayerMask blocks = 1 << 9;
        public static LayerMask terrain = 1 << 10;
    }

    public static class UnityServices
    {
        public static Camera mainCamera
        {
            get { return Camera.main; }
        }
    }

    public static class CameraExtensions
    {
        /// <summary>
        /// The nearest collider on the layers under the screen point, or null.
        /// </summary>
        public static Collider GetColliderAtPosition(this Camera camera, Vector3 screenPos, LayerMask layerMask, float maxDistance)
        {
            RaycastHit hit;
            return camera.ScreenToLayerHit(screenPos, layerMask, maxDistance, out hit) ? hit.collider : null;
        }

        public static bool ScreenToLayerHit(this Camera camera, Vector3 screenPos, LayerMask layerMask, float maxDistance, out RaycastHit hit)
        {
            return Physics.Raycast(camera.ScreenPointToRay(screenPos), out hit, maxDistance, layerMask);
        }
    }
}
