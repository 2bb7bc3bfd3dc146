/*
 * Delegate types named after their signature: a void result with no argument, one object, one
 * string, or four Guids.
 */
using System;

namespace LORVEBEX.Delegates
{
///CA1720: Идентификаторы не должны содержать типовые имена.
#pragma warning disable 1720 
  public delegate void VoidVoidDelegate();
  public delegate void VoidObjectDelegate(object aObject);
  public delegate void VoidStringDelegate(string aString);
  public delegate void VoidGuidGuidGuidGuidDelegate(System.Guid aGuidA, System.Guid aGuidB, System.Guid aGuidC, System.Guid aGuidD);
}
