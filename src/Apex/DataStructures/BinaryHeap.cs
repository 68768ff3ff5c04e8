/*
 * Contracts for read-only indexed access with a count, for sorting all or part of a collection,
 * and a min or max queue choice.
 */
using System.Collections.Generic;

namespace Apex.DataStructures
{
    public interface IIndexable<T>
    {
        int count { get; }
        T this[int idx] { get; }
    }

    public interface ISortable<T>
    {
        void Sort();
        void Sort (IComparer<T> comparer);
        void Sort (int index, int length);
        void Sort (int index, int length, IComparer<T> comparer);
    }

    public enum QueueType
    {
        Min = 0,
        Max = 1
    }
}
