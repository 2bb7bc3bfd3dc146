using System.Collections.Generic;

namespace LORVEBEX.Collections
{
  /// <summary>
  /// A list of strings.
  /// </summary>
  public class TStringList : List<string>
  {
  }
}
