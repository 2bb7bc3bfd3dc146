/*
 * Login callback that receives only the sender and answers with a bool.
 */
using System.Windows.Forms;

namespace LORVEBEX.Internet
{
  public delegate bool LoginEventHandler(object sender);
}
