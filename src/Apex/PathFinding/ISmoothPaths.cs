namespace Apex.PathFinding
{
    /// <summary>
    /// Builds a smoothed path from the goal node of a finished search.
    /// </summary>
    public interface ISmoothPaths
    {
        /// <summary>
        /// Creates the smoothed path.
        /// </summary>
        /// <param name="goal">The goal node of the search</param>
        /// <param name="maxPathLength">The maximum length of the path</param>
        /// <param name="request">The request the path is made for</param>
        /// <param name="costStrategy">The cell cost strategy used for the request</param>
        /// <returns>The smoothed path</returns>
        Path Smooth(IPathNode goal, int maxPathLength, IPathRequest request, ICellCostStrategy costStrategy);
    }
}
