using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Comparers
{
    ///<summary>Equality Comparater class for use with System.Collection.Generics</summary>
    public  class UniqueEntityPrimaryEqualityComparer<T> : IEqualityComparer<T> where T : IUniqueEntity
    {
        #region IEqualityComparer Members
        
        /// <summary>Test for object equality based on unique entity identifier
        /// <para>Note: HashSet is backed by a Dictionary, a class that will
        /// call multiple methods when the set is updated. In particular,
        /// it will first call GetHashCode then, if the hash code of one
        /// or more existing elements match, call Equals for the match(s),
        /// which in turn calls this method</para>
        ///</summary>
        /// <param name="obj1">Object reference</param>
        /// <param name="obj2">Object reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(T obj1, T obj2)
        {
            // Equality rests on UniqueId alone. A null argument throws here instead of returning
            // false.
            return obj1.UniqueId == obj2.UniqueId;
        }

        ///<summary>Returns a hashcode appropriate for object match search and hash bucket determination</summary>
        /// <param name="obj">Object reference</param>
        /// <returns>Hashcode</returns>
        public int GetHashCode(T obj)
        {
            // Must stay consistent with Equals: equal UniqueIds give equal hashes.
            return obj.UniqueId.GetHashCode();
        }
        #endregion

    }
}
