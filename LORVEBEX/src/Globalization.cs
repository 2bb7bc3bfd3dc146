using System;
using System.Globalization;           

namespace LORVEBEX {
  /// <summary>
  /// Globalzing helper routines
  /// </summary>
  public static class Globalization {
    /// <summary>
    /// Converts a dot (.) decimal separator to the current decimal
    /// separator
    /// </summary>
    /// <param name="aSource">Converted string</param>
    /// <returns>The converted string</returns>
    public static string ConvertToCurrentNumberFormat(string aSource) {
      // Replaces every dot. "1.5" becomes "1,5" where the separator is a comma, and stays
      // unchanged where it is a dot.
      return aSource.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
    }

    /// <summary>
    /// Converts the current decimal separator to a dot (.) decimal 
    /// separator
    /// </summary>
    /// <param name="aSource">Converted string</param>
    /// <returns>The converted string</returns>
    public static string ConvertFromCurrentNumberFormat(string aSource) {
      // Reverses the method above. The separator is read from the current thread culture on each
      // call.
      return aSource.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
    }

    /// <summary>
    /// Invariant culture
    /// </summary>
    /// <returns>Returns an Invariant culture</returns>
    public static CultureInfo InvariantCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Current culture
    /// </summary>
    /// <returns>Returns the cuurent culture</returns>
    public static CultureInfo CurrentCulture { get { return CultureInfo.CurrentCulture; } }
  }  // class Globalization

} // namespace LORVEBEX
