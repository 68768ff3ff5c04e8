namespace Apex.Steering
{
    /// <summary>
    /// This interface is based on the idea of steering behaviours that should be combined
    /// to get a desireable behaviour.  This interface is what implementors should expose for that purpose.  An implementation basically provides
    /// a means to having the code below 'AdministerBehaviours' administer a given steering behaviour.
    /// </summary>
    public interface ISteeringBehaviour
    {
        /// <summary>
        /// The priority value, which will be used for various steering behaviours (or possibly order of execution) in determining
        /// priority.
        /// </summary>
        int priority { get; }

        /// <summary>
        /// The method that is implemented and gets called when it is time for a given steering behaviour to act, and the ultimate
        /// point is to specify a desired steer and velocity.
        /// </summary>
        /// <param name="input">An object filled with information about the agent you are performing this steering behaviour for and other useful
        /// information for making your steering decision (and again, information about the context behaviours - such as height behaviour - that will be handling some
        /// of this operation may be desireable to consider!)</param>
        /// <param name="output">An object representing steering info to write to.  There is nothing to really do here, except write to the
        /// proferred field desired steering and velocity(if you wish to set velocity)</param>
        void GetSteering(SteeringInput input, SteeringOutput output);

        /// <summary>
        /// A quick, simple signal that the unit has stopped.  This allows stateful implementations to reset themselves, however, may not be
        /// relevant to stateless implementations or others that don't require a such a stop signal.
        /// </summary>
        void Stop();
    }
}
