using Apex.WorldGeometry;

namespace Apex.PathFinding.MoveCost
{
    /// <summary>
    /// Provides move costs and heuristics between positions.
    /// </summary>
    public interface IMoveCost
    {
        /// <summary>
        /// The base cost of moving from one cell to the next.
        /// </summary>
        int baseMoveCost { get; }

        /// <summary>
        /// Costs are integers, scaled like baseMoveCost.
        /// </summary>
        int GetMoveCost(IPositioned current, IPositioned other);

        /// <summary>
        /// This should use the same integer units as GetMoveCost so search scores add up.
        /// </summary>
        int GetHeuristic(IPositioned current, IPositioned goal);
    }
}
