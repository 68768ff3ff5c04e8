/*
 * Chooses how height lookups are stored: dictionary or quad tree.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Apex.DataStructures
{
    public enum HeightLookupType
    {
        Dictionary = 0,
        QuadTree = 1,
    }
}
