/*
 * Declares the bool-returning action handler signature and EPreventUpdate, whose power-of-two
 * values combine bitwise into one mask.
 */
using System;

namespace LORVEBEX.Actions
{
  public delegate bool ActionDelegate (object aSender, TActionArguments aActionArguments);

  [Flags()]
  public enum EPreventUpdate
  {
    None        = 0,
    Text        = 1,
    ToolTip     = 2,
    ImageIndex  = 4,
    Checked     = 8,
    Enabled     = 16,
    Visible     = 32
  }
}
