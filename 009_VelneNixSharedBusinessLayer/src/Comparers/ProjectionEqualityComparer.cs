using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Comparers
{
    /// <summary>
    /// Comparer that helps compare two sequence using projection method
    /// </summary>
    public static class ProjectionEqualityComparer
    {
        /// <summary>
        /// Returns a comparer
        /// </summary>
        /// <typeparam name="TSource">Type of the source</typeparam>
        /// <typeparam name="TKey">Type of the projection</typeparam>
        /// <param name="projection">Action to project</param>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(Func<TSource, TKey> projection) =>
            new ProjectionEqualityComparer<TSource, TKey>(projection);
        /// <summary>
        /// Returns a comparer
        /// </summary>
        /// <typeparam name="TSource">Type of the source</typeparam>
        /// <typeparam name="TKey">Type of the projection</typeparam>
        /// <param name="ignored">Not used</param>
        /// <param name="projection">Action to project</param>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(TSource ignored,
                                                                          Func<TSource, TKey> projection) =>
            new ProjectionEqualityComparer<TSource, TKey>(projection);
    }
    /// <summary>
    /// Contains a compare method to generate a specific comparer 
    /// </summary>
    public static class ProjectionEqualityComparer<TSource>
    {
        /// <summary>
        /// Returns a comparer
        /// </summary>
        /// <typeparam name="TKey">Type of the projection</typeparam>
        /// <param name="projection">Action to project</param>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TKey>(Func<TSource, TKey> projection) =>
            new ProjectionEqualityComparer<TSource, TKey>(projection);
    }
    /// <summary>
    /// Comparer that generates the hashcode using a projection
    /// </summary>
    /// <typeparam name="TSource">Type of the source</typeparam>
    /// <typeparam name="TKey">Type of the projection</typeparam>
    public class ProjectionEqualityComparer<TSource, TKey> : IEqualityComparer<TSource>
    {
        private readonly Func<TSource, TKey> projection;
        private readonly IEqualityComparer<TKey> comparer;

        /// <summary>
        /// Constuctor
        /// </summary>
        /// <param name="projection">Action to project</param>
        public ProjectionEqualityComparer(Func<TSource, TKey> projection) : this(projection, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projection">Action to project</param>
        /// <param name="comparer">Type of the comparer</param>
        public ProjectionEqualityComparer(Func<TSource, TKey> projection, IEqualityComparer<TKey> comparer)
        {
            // The projection is mandatory. A null comparer falls back to the default equality of
            // TKey.
            if (projection == null)
            {
                throw new ArgumentNullException("projection");
            }
            this.comparer = comparer ?? EqualityComparer<TKey>.Default;
            this.projection = projection;
        }

        /// <summary>
        /// Compares two objects
        /// </summary>
        /// <param name="x">Object x</param>
        /// <param name="y">Object y</param>
        /// <returns>true if both x and y are equal; false if not</returns>
        public bool Equals(TSource x, TSource y)
        {
            // Two nulls count as equal and one null counts as different, so the projection never
            // receives null here.
            if ((x == null) && (y == null))
            {
                return true;
            }
            if ((x == null) || (y == null))
            {
                return false;
            }

            return comparer.Equals(projection(x), projection(y));
        }

        /// <summary>
        /// Generates the hash code using a projection
        /// </summary>
        /// <param name="obj">object to be projected</param>
        public int GetHashCode(TSource obj)
        {
            // Null is rejected instead of being hashed, so sets or dictionaries using this
            // comparer cannot hold a null element.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // Hashing goes through the same projection and comparer as Equals, which keeps equal
            // items on equal hash codes.
            return comparer.GetHashCode(projection(obj));
        }
    }
}
