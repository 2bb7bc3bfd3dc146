using System;

using LORVEBEX;
using LORVEBEX.Types;

///CA1720: Идентификаторы не должны содержать типовые имена.
#pragma warning disable 1720 
namespace LORVEBEX.Actions
{
  /// <summary>
  /// Like ActionDelegate, but also carries the identifier of the action that fired.
  /// </summary>
  public delegate bool ActionsDelegate (object aSender, System.Guid aActionID, TActionArguments aActionArguments);

  ///<summary>IActionController Interface</summary>
  public interface IActionController
  {
    ///<summary>Идентификатор действия по умолчанию</summary>
    Guid DefaultAction { get; set;} 
    
    event ActionsDelegate OnActions;
    
    void InvokeActionChangedHandler(TAction aAction);
  } 
}
