using System;

///CA1720: Идентификаторы не должны содержать типовые имена.
#pragma warning disable 1720 
namespace LORVEBEX.Delegates
{
  /// <summary>
  /// Delegates keyed by a Guid, for example an action identifier.
  /// </summary>
  public delegate string StringGuidDelegate(System.Guid aGuid);
  public delegate void VoidGuidDelegate(System.Guid aGuid);
}
