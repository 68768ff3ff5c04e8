namespace Apex.Steering
{
    /// <summary>
    /// How a unit slows down when it approaches its destination.
    /// </summary>
    public enum SlowingAlgorithm
    {
        /// <summary>
        /// Explicit values keep serialized choices stable; add new curves at the end.
        /// </summary>
        Linear = 0,
        Logarithmic = 1,
    }
}
