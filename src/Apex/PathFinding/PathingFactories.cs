using Apex.DataStructures;
using Apex.PathFinding.MoveCost;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{
    /// <summary>
    /// Factory contract for creating an IMoveCost implementation. Usually one of the IoC/service locator plugin types needs to register an
    /// implementation for this interface for it to be injected in.  In addition, the PathingGrid also needs this via IPathingGrid (usually created and handled by the
    /// aptly named PathingServices).  One could simply create their own implementation and swap them out at will as depicted in several samples that come with the engine.
    /// </summary>
    public interface IMoveCostFactory
    {
        /// <summary>
        /// Simply creates a move cost provider ie IMoveCost.
        /// </summary>
        /// <returns>An instance of an IMoveCost implementor, ready for use</returns>
        IMoveCost CreateMoveCostProvider();
    }

    /// <summary>
    /// Handles creating a cell cost strategy instance that can be used for a single path request at a time, and not concurrently.  These
    /// implementors will also be a cell cost strategy themselves, and the purpose of the factory is to simply return instances that are
    /// 'light-weight', from a resource point of view (some strategies may want to cache rerunning an obstacle generator for example)
    /// </summary>
    public interface ICellCostStrategyFactory
    {
        /// <summary>
        /// This method should create cell cost strategy instances to be used for a single path request (concurrency should not be an issue, unless intended for some peculiar reason)
        /// </summary>
        /// <returns>a light-weight, ephemeral instance of an ICellCostStrategy thats ready for use</returns>
        ICellCostStrategy CreateCostStrategy();
    }
}
