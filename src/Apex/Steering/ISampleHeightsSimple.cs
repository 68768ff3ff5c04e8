/*
 * Samples a height at a world position, reading from a given cell matrix.
 */
using UnityEngine;

using Apex.WorldGeometry;

namespace Apex.Steering
{
    public interface ISampleHeightsSimple
    {
        float SampleHeight(Vector3 position, CellMatrix matrix);
    }
}
