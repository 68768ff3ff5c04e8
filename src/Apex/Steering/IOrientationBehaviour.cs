namespace Apex.Steering
{
    /// <summary>
    /// A pluggable type that can be manipulated into the 'steering' orientation behaviours AI.  An implementor of this can then 
    /// potentially drive an entity to face in a direction.  For example, a desired target to shoot at, an incoming object to track 
    /// (like a basketball player watching the ball), something else to focus that should be used her most prominantly. 
    /// </summary>
    public interface IOrientationBehaviour
	{
        /// <summary>
        /// Priority value for determining the weight to give to a given orientation behaviour implementation
        /// </summary>
        int priority { get; }

        /// <summary>
        /// The single method an implementor will actually get called on for orientation behaviour, without setting a direction themselves.
        /// This is where they will write their desired orientation direction to the filler object (generally various angles but could be relative direction 
        /// or any other conceivable mechanism for determining an orientation to face).
        /// </summary>
        /// <param name="input">A filled with useful information to operate with (to help in decision making, namely the context behaviours that this object needs to consider may
        /// already be accounted for, that is on the input object).</param>
        /// <param name="output">A filler object that implementors should fill with a desired orientation to face</param>
		void GetOrientation (SteeringInput input, OrientationOutput output);
	}
}
