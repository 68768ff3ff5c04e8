using System;
using UnityEngine;

using Apex.DataStructures;

namespace Apex.Steering
{
	/// <summary>
	/// A contract describing a moving agent/object handled by agent scripts, that is independent of a specific rigidbody
	/// and moving agent administration/logic.
	/// </summary>
	public interface IMovingObject
	{
		/// <summary>
        /// The velocity of this agent, not be confused with the speed needed to get to a position or the speed actually at that moment in time
        /// for whatever reason, this is the speed that the agent would like to travel in game world units.
		/// </summary>
		Vector3 velocity { get; }

        /// <summary>
        /// The actual velocity the agent is currently travelling in.
        /// </summary>
        Vector3 actualVelocity { get; }
	
        /// <summary>
        /// Tell us whether or not this agent is actually flat on the ground (or appears to be).  This is important in some cases as you
        /// wouldn't want to apply horizontal forces for example on a unit that is travelling through the air maybe, or has apexed in a rigidbody jump, etc...
        /// </summary>
        bool isGrounded { get; }

		/// <summary>
        /// The method call to completely stop all agent movement.  By calling this, you should effectively see the agent travelling at 0 speed and there should also
        /// be a 0 velocity immediately after calling this.  It is similar to wait, except it is not temporary and does not have an semantic or resume.
		/// </summary>
		void Stop ();

		/// <summary>
        /// This method will 'pause' agent movement either indefinetly if you supply no seconds parameter or for as many seconds as you pass it.  This includes merging
        /// any and all movement momentum, thus in terms of physics, it same as having my speed at zero, it is essentially a method for a temporary 'Stop'.
		/// </summary>
        /// <param name="seconds">Optional parameter allowing you to specify how long this agent should halt for before continuing (resuming that is) on its way</param>
        void Wait(Nullable<float> seconds);

		/// <summary>
        /// Primarily intended for use with the nullable Wait() method, this method simply 'continues' the agent along its way from a previous wait.
		/// </summary>
		void Resume ();
	}
}
