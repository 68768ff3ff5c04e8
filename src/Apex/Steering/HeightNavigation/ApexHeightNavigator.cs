using UnityEngine;

using Apex.Steering;
using Apex.Steering.Components;

namespace Apex.Steering.HeightNavigation
{
    public interface IUnitHeightProviderFactory
    {
        /// <summary>
        /// The provider is built for a specific collider, the one passed in.
        /// </summary>
        IUnitHeightProvider Create(Collider c);
    }

    /// <summary>
    /// Turns steering input into a final velocity and a grounded flag, which combines movement with
    /// gravity and terrain height.
    /// </summary>
    public interface IHeightNavigator
    {
        /// <summary>Gravity in the world (negative)</summary>
        float gravity { get; }

        /// <summary>
        /// The speed limit is an argument rather than stored state, so each call may use a
        /// different limit.
        /// </summary>
        HeightOutput GetHeightOutput(SteeringInput input, float effectiveMaxSpeed);

        /// <summary>
        /// This entry point is to support implementors copying state from one navigator to another
        /// as is currently in the case of the AptHeightComponent this should be part of!
        /// </summary>
        void CloneFrom(IHeightNavigator other);
    }

    /// <summary>
    /// For natural movement we must take into account height too.  This way the units dont walk straight through virtual, midair platforms since they aren't really
    /// there taking g into account helps solve this.  Probably there are ways to prevent this aswell as making g more real (for a side scroller type game).
    /// </summary>
    public interface IUnitHeightProvider
    {
        /// <summary>
        /// Delta calculation between the height at the position the unit currently occupies and the next position it
        /// is going to occupy.  The recommendation for implementors: you probably utilize the steering heights component attached to a unit, if its a complicated
        /// setting with many different primitive colliders(of different types), therefore knowing that you can ignore them and have it sample height from the primitive by calling the method.
        /// </summary>
        /// <param name="input">Information about the unit you are trying to obtain height difference between, not to be confused with the overall simple height, this is whats different now as you
        /// are simulating further into the future.</param>
        /// <returns>The delta/height difference between the last position and current.  Positive values indicate the unit is heading 'up' a hill and negative for 'down' a hill.</returns>
        float GetHeightDelta(SteeringInput input);
    }

    /// <summary>
    /// The result of the height navigation for a unit going up/down slopes, off the sides of hills or just in midair.
    /// </summary>
    public struct HeightOutput
    {
        /// <summary>
		/// Computed velocity taking into account current velocity as well as height data and other internal things.
		/// </summary>
        public Vector3 finalVelocity;
        
        /// <summary>
		/// True if the unit should be considered to be on the ground.
		/// </summary>
        public bool isGrounded;
    }
}
