/*
 * Exception raised when an action on a type is denied for lack of permissions; it carries the
 * action and type name and builds its message from both.
 */
#region Using Directives

using System;

#endregion

namespace VelneNix.Shared.BusinessLayer.Exceptions
{
  public class NoPermissionsException : Exception
  {
    #region Class Members

    private Action action;
    private string typeName;

    #endregion

    #region Properties

    public Action PermissionAction
    {
      get => action;
      set => action = value;
    }

    public string TypeName
    {
      get => typeName;
      set => typeName = value;
    }

    #endregion

    #region Constructors

    public NoPermissionsException(Action action, string typeName) : base($@"Action {action} could not be performed on the object {typeName} because of the lacking permissions")
    {
      this.action = action;
      TypeName = typeName;
    }

    #endregion

    #region Enums

    /// <summary>
    /// Inside this class the name Action means this nested enum, not System.Action, so the field
    /// and property hold one of these four values.
    /// </summary>
    public enum Action
    {
      Load,
      Update,
      Insert,
      Delete
    }

    #endregion
  }
}
