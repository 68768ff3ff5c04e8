// Replacement for the path-finding plug-in: the types that the plug-in's interfaces in src/Apex name, declared without members.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
    public interface IGridCell
    {
    }

    public interface IPositioned
    {
    }

    public interface IGrid
    {
    }

    public class CellMatrix
    {
    }

    public class GridPortal
    {
    }
}

namespace Apex.PathFinding
{
    public interface IPathNode
    {
    }

    public interface IPathRequest
    {
    }

    public class PathResult
    {
    }

    /// <summary>
    /// A path as the points to walk through in order.
    /// </summary>
    public class Path : List<Vector3>
    {
    }
}

namespace Apex.Steering
{
    public class SteeringInput
    {
    }

    public class SteeringOutput
    {
    }

    public class OrientationOutput
    {
    }
}

namespace Apex.Steering.Components
{
    public class SteerForPathComponent
    {
    }
}

namespace Apex.Services
{
    public interface IMessageBus
    {
    }
}

namespace Apex.DataStructures
{
    public interface IIterable<T>
    {
    }
}

namespace Apex.Common
{
    public struct AttributeMask
    {
    }
}

namespace Apex.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Enum)]
    public class EntityAttributesEnumAttribute : System.Attribute
    {
    }
}
