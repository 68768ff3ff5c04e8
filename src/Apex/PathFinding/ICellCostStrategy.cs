using Apex.WorldGeometry;

namespace Apex.PathFinding
{
    /// <summary>
    /// Strategy that gives the cost of passing through a given cell.
    /// </summary>
    public interface ICellCostStrategy
    {
        /// <summary>
        /// Gets the cost of the given cell for a unit with the given properties.
        /// </summary>
        /// <param name="cell">The cell to get the cost of</param>
        /// <param name="unitProperties">The properties of the unit being pathed</param>
        /// <returns>The cost of the cell</returns>
        int GetCellCost(IGridCell cell, object unitProperties);
    }
}
