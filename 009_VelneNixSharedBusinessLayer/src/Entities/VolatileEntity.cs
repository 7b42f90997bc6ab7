/*
 * Entity type derived from PersistentEntity whose Save, Update and Delete each throw
 * NotSupportedException. Obsolete with error set to true blocks direct calls at compile time,
 * while calls through a base-class reference compile and throw at run time.
 */
#region Using Directives

using System;
using VelneNix.Shared.BusinessLayer.Cache;
using VelneNix.Shared.BusinessLayer.Cache.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Entities
{
  public class VolatileEntity : PersistentEntity
  {
    #region Constructors

    public VolatileEntity()
    {
    }

    #endregion

    #region Public Methods

    [Obsolete(@"Save method is not supported in this class", true)]
    public override bool Save()
    {
      throw new NotSupportedException();
    }

    [Obsolete(@"Update method is not supported in this class", true)]
    public override bool Update()
    {
      throw new NotSupportedException();
    }

    [Obsolete(@"Delete method is not supported in this class", true)]
    public override bool Delete()
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
