namespace Apex.PathFinding
{
    /// <summary>
    /// The search algorithm used by a pathing engine.
    /// </summary>
    public enum PathingEngineType
    {
        /// <summary>
        /// Explicit values keep serialized engine choices stable if members are reordered.
        /// </summary>
        Astar = 0,
        JumpPointSearch = 1,
    }
}
