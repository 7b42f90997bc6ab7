/*
 * Binds the qvAutoSetupWizzard source as a VolatileEntity that declares no fields or properties of
 * its own, only a parameterless constructor.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The state of the setup wizard.
    /// </summary>
    [Table("qvAutoSetupWizzard")]
    public class QvAutoSetupWizzard : VolatileEntity
    {
        #region Constructors

        public QvAutoSetupWizzard()
        {
        }

        #endregion
    }
}
