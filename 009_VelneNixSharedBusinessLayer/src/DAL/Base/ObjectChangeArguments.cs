using System;
using System.Data;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Arguments of the Loaded/Created/Updated/Deleted notifications of DbObject, DynamicDbObject
    /// and their collections: whether the row exists after the operation and, for loads, the
    /// reader positioned on the current row.
    /// </summary>
    public class ObjectChangeArguments : EventArgs
    {
        public ObjectChangeArguments(bool exists) : this(exists, null)
        {
        }

        public ObjectChangeArguments(bool exists, IDataReader reader)
        {
            this.Exists = exists;
            this.Reader = reader;
        }

        public bool Exists { get; private set; }

        public IDataReader Reader { get; private set; }
    }
}
