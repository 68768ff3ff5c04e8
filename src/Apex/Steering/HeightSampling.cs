using UnityEngine;

using Apex.WorldGeometry;

namespace Apex.Steering
{
    /// <summary>
    /// Simple enum identifying the height sampling strategy to use.  The values themselves are a unique
    /// power of 2, and since we are only taking bitwise 'or' operations on it, it effectively forms a bitset
    /// which can be used.
    /// </summary>
    public enum HeightSamplingMode
    {
        /// <summary>
        /// No height intention, which means ignore heights altogether
        /// </summary>
        NoHeightSampling = 0,

        /// <summary>
        /// A height map will be used, which you simply supply to the component.
        /// </summary>
        HeightMap = 1,

        /// <summary>
        /// Height values are obtained by way of an active raycast each time.
        /// </summary>
        Raycast = 2
    }

    /// <summary>
    /// This interface acts as an abstract provider for height values.  Today there are ways to sample the terrain, namely using a height map
    /// or an active raycast.  This interface is agnostic to the sampling strategy thus allowing for new strategies in the future.  Implementors
    /// in this namespace that may be of interest would be the component 'HeightMapSampler' as well as 'RaycastHeightProvider'.
    /// </summary>
    public interface ISampleHeights : ISampleHeightsSimple
    {
        /// <summary>
        /// Tells us the height sampling strategy that we are using.
        /// </summary>
        HeightSamplingMode samplingStrategy { get; }

        /// <summary>
        /// Gets the height for a given position.  Pretty simple, pass it a position, get get a float back.  The catch here is
        /// if the sampler is a cell based sampler, the value should be read from the given cell, which usually implies
        /// the position is within the cell bounds or the value is bad (at least with a rasterized grid), thus you may get bad
        /// results.  Implementators may simply opt to ignore that and throw in that case, or build a custom cell for you return its
        /// height, however, this may be unacceptable for some situations (which is why TrySampleHeight was put in place).  The method should 
        /// **only** throw if you supply a position outside the bounds of the terrain being sampled or cell bounds that you supply which contain the
        /// position, however, it would naturally expose itself if it was to be a result of a bad initialization of the CellMatrix you supplied.
        /// </summary>
        /// <param name="position">The position to look up terrain height</param>
        /// <returns>The terrain height at the supplied position</returns>
        float SampleHeight(Vector3 position);

        /// <summary>
        /// This method is much like SampleHeight(Vector3 position) with the major difference being it does NOT throw for any reason.
        /// Please see the warnings for SampleHeight as they are relevant.
        /// </summary>
        /// <param name="position">The position to lookup height for</param>
        /// <param name="height">The height result for the position if found</param>
        /// <returns>True if successful, false if there was some issue.  In this case, the height parameter remains untouched and may be invalid.</returns>
        bool TrySampleHeight(Vector3 position, out float height);

        /// <summary>
        /// This method makes height sampling possible without operating on a set 'this' cell.  In other words, cell based height sample strategies may reside
        /// in their own little worlds for the most part, by treating the cell they are given as their 'cell', however, this allows them to think outside the box
        /// so to speak.
        /// </summary>
        /// <param name="position">The position of a unit or some other object that you wish to lookup terrain height with.  This Y value will be sampled</param>
        /// <param name="matrix">The cell to base this sample from (which may be the cell the position is within, or some other cell).  This is mostly interesting when
        /// implementing something like a path algorithm and you are considering cost of terrain between two cells, thus one may be looking into the future</param>
        /// <param name="height">The height of the terrain at the given position, regardless of if the position is within the cell matrix bounds</param>
        /// <returns>True if the height could be sampled successfully, in which case height is filled, otherwise false and height is left without expected values</returns>
        bool TrySampleHeight(Vector3 position, CellMatrix matrix, out float height);
    }
}
