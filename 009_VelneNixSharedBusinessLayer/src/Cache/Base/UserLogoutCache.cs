/*
 * Cacheable holder for a Hashtable of user logouts. It starts empty, and the setter can replace it
 * with any table.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using System.Collections;

namespace VelneNix.Shared.BusinessLayer.Cache.Base
{
    public class UserLogoutCache : ICacheable
    {
        /// <summary>
        /// Hastable serie with users sequence 
        /// </summary>
        public Hashtable UserLogouts
        {
            get { return userLogouts; }
            set { userLogouts = value; }
        }

        private Hashtable userLogouts = new Hashtable();
    }
}
