/*
 * Contract for dispatching actions by Guid. Each Register method has a matching Unregister,
 * controllers are tied to an action ID, and ProcessAction returns a bool.
 */
using System;

namespace LORVEBEX.Actions
{
  public interface IActionManager
  {
    bool ProcessAction(object aSender, System.Guid aAction, TActionArguments aActionArguments);
    
    void RegisterAction(TAction aAction);
    
    void UnregisterAction(TAction aAction);
    
    void RegisterController(Guid aActionID, IActionController aIActionController);
    
    void UnregisterController(Guid aActionID, IActionController aIActionController);
  }
}
