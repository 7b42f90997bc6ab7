using System;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Shared.ServiceLayer.Base
{
    /// <summary>
    /// Service-layer base for wrappers of DynamicVolatileEntity types (read-only rows of a
    /// database named by its connection string).
    /// </summary>
    public abstract class SlDynamicVolatileObject<T> : SlDynamicObject<T> where T : DynamicVolatileEntity
    {
        public SlDynamicVolatileObject() { }

        /// <summary>
        /// T needs a public constructor taking the connection string.
        /// </summary>
        public SlDynamicVolatileObject(string connectionString) : base((T)Activator.CreateInstance(typeof(T), connectionString)) { }

        protected internal SlDynamicVolatileObject(T targetEntity) : base(targetEntity) { }
    }
}
