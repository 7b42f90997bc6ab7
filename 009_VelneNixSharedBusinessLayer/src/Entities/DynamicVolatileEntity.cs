/*
 * Entity type derived from DynamicPersistentEntity that cannot write: its transactional Save,
 * Update and Delete each throw NotSupportedException. Obsolete with error set to true makes a
 * direct call on this type a compile error, but a call through a base-class reference still
 * compiles and throws at run time.
 */
#region Using Directives

using System;
using VelneNix.Shared.BusinessLayer.Cache;
using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Entities
{
  public class DynamicVolatileEntity : DynamicPersistentEntity
  {
    #region Constructors

    public DynamicVolatileEntity()
    {
      
    }

    public DynamicVolatileEntity(string connectionString) : base(connectionString)
    {
    }

    #endregion

    #region Public Methods

    [Obsolete(@"Save method is not supported in this class", true)]
    public override bool Save(Guid transactionId)
    {
      throw new NotSupportedException();
    }

    [Obsolete(@"Update method is not supported in this class", true)]
    public override bool Update(Guid transactionId)
    {
      throw new NotSupportedException();
    }

    [Obsolete(@"Delete method is not supported in this class", true)]
    public override bool Delete(Guid transactionId)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
