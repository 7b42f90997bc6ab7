using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    ///     The purpose of this class is to load a list of DepartmentDeliveryLocation objects.
    /// </summary>
	public class DepartmentDeliveryLocationCollection : PersistentEntityCollection<DepartmentDeliveryLocation>
	{

        /// Filters defined for DepartmentDeliveryLocation
        ///
        ///     All - This filter indicates that you want a collection of all DepartmentDeliveryLocation objects.
        ///     ByDeliveryLocation - This filter indicates that you want a collection of all DepartmentDeliveryLocation
        ///                          objects that belong to a StorageLocation
        ///     ByDepartment - This filter indicates that you want a collection of DepartmentDeliveryLocation objects
        ///                    that belong to a Department
        public enum Filter
        {
            /// <summary>
            /// DefaultLocationByDepartment takes the same single department id as ByDepartment,
            /// plus the current user's id.
            /// </summary>
            All,
            ByDeliveryLocation,
            ByDepartment, 
			DefaultLocationByDepartment
        }


        #region Constructors


        /// <summary>
        /// Simple constructor used for a load all
        /// </summary>
		public DepartmentDeliveryLocationCollection() : base(){ LoadMethod = "All"; }


        /// <summary>
        ///     Constructor used when you apply Filter to the Collection
        /// </summary>
        public DepartmentDeliveryLocationCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // This runs after parameters are converted, so a count mismatch throws before
            // LoadMethod is set.
            switch (filter)
            {          
                case Filter.All:
                    {
                        LoadMethod = "All";
                        break;
                    }
                case Filter.ByDeliveryLocation:
                    {
                        LoadMethod = "ByDeliveryLocation";
                        break;
                    }
                case Filter.ByDepartment:
                    {
                        LoadMethod = "ByDepartment";
                        break;
                    }
                case Filter.DefaultLocationByDepartment:
                    {
                        LoadMethod = "DefaultLocationByDepartment";
                        break;
                    }
                default:
                    {
                        LoadMethod = "All";
                        break;
                    }
            }
        }
        #endregion

		#region Constructors


        /// <summary>
        /// Constructor that takes an object made from  System.Collections.Generic.KeyValuePair
        /// </summary>
		protected DepartmentDeliveryLocationCollection(params KeyValuePair<string,object>[] methodParams): base(methodParams){ }

	
	    /// <summary>
        ///     Constructor used with parameters
        /// </summary>
        /// <param name="methodName">Method name to run</param>
        /// <param name="methodParams">Parameters as separate pair of values based on key and value</param>
		protected DepartmentDeliveryLocationCollection(string methodName,params KeyValuePair<string,object>[] methodParams): base(methodName, methodParams){ }
			
		#endregion

		/// <summary>
        ///     This function is used to access a list of defined parameters for Method and the value of this parameter.
        ///     Basic translation is: DataParameter, Value
        /// </summary>
        /// <param name="filter">Filter information that indicates what you are converting this to</param>
        /// <param name="args">Parameter needed to convert filter based on the book filter enumerator</param>
        /// <returns>KeyValuePair[] of Parameter Names and Values</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments, null is returned. Even DefaultLocationByDepartment then sends no
            // parameters, including no current user id.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    {
                        break;
                    }
                case Filter.ByDeliveryLocation:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_ID, args[0]));
                        break;
                    }

                case Filter.ByDepartment:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                        break;
                    }
				case Filter.DefaultLocationByDepartment:
					{
						if(args.Count() != 1) throw new Exception("Wrong number of parameters!");

						methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
						// The current user's id is read when the collection is built, not taken
						// from args, so the caller passes only the department id.
						methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, User.CurrentUser.Id));
						break;
					}
            }

            // Parameter order is the department id, then the current user id.
            return methodParams.ToArray();
        }

		#region Search Arguments

        /// <summary>
        /// This is a list of database parameters that are used in this object.
        ///
        /// For Example:
        ///  CONSTANT NAME    = "NameInDatabase"
        /// </summary>
        internal struct SearchArgs
        {
			/// <summary>
			/// DELIVERY_LOCATION_ID names the parameter used by the ByDeliveryLocation filter.
			/// </summary>
			public readonly static string DELIVERY_LOCATION_ID = "DeliveryLocationId";
            public readonly static string DEPARTMENT_ID = "DepartmentId";
			/// <summary>
			/// The current user id is sent as "CurrentUserId", while other collections send theirs
			/// as "UserId".
			/// </summary>
			public readonly static string CURRENT_USER_ID = "CurrentUserId";
        }
		#endregion
	}
}
