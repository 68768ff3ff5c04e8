using UnityEngine;
using Apex.DataStructures;

namespace Apex.Steering
{
    /// <summary>
    /// Factory for creating movement units.  In practice, you would use a CharacterControllerMoveUnitsFactory as you would almost certainly want to use Unity's built
    /// in character controller, which are conveniently resolved for you.
    /// </summary>
    public interface IMoveUnitsFactory
    {
        /// <summary>
        /// Creates an instance of a movement unit object, which itself is simple and should be ready for use.
        /// </summary>
        /// <returns>The move units instance, ready for use</returns>
        IMoveUnits Create();
    }

    /// <summary>
    /// Facade proxy for moving units with Unity regardless of which movement method used in the background.  It is intented for
    /// use with character controller.
    /// </summary>
    public interface IMoveUnits
    {
        /// <summary>
        /// Moves the agent or other object this implementor oversees.
        /// </summary>
        /// <param name="velocity">The velocity or speed to move with</param>
        /// <param name="deltaTime">The time interpolation factor (usually Time.deltaTime if calling this in an update method)</param>
        void Move(Vector3 velocity, float deltaTime);

        /// <summary>
        /// Rotates the agent or other object to face in a set direction
        /// </summary>
        /// <param name="targetOrientation">The direction you ultimately wish to face</param>
        /// <param name="angularSpeed">The max angular speed hat you wish to face with</param>
        /// <param name="deltaTime">The time interpolation factor (usually Time.deltaTime if calling this in an update method)</param>
        void Rotate(Vector3 targetOrientation, float angularSpeed, float deltaTime);

        /// <summary>
        /// Instructs the agent to stop, it may mean different things depending on implementation
        /// </summary>
        void Stop();
    }
}
