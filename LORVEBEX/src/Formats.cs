/*
 * Turns a stored value string into display text according to a format name. Format compares the
 * name against the Constants format names in order, and either rewrites aValue in place through
 * its ref parameter or returns false and leaves aValue as it was. Date formats read the value as
 * an integer passed to Times.UnixToDateTime. The SCALE and CASE formats carry a parameter after
 * their prefix, which Format strips and hands to FormatAsSCALE or FormatAsCASE.
 */
using System;
using LORVEBEX.Classes;

namespace LORVEBEX
{
  public static class Formats
  {
    /// <summary>
    /// Only the exact string "0" yields Constants.NA; any other text, "00" or an empty string
    /// included, is parsed and joined as the "DD" part, a name from Constants.MonthNamesOf and the
    /// "YYYY" part, separated by spaces, with aSuffix after the year.
    /// </summary>
    public static void FormatAsXRDDMMMMYYYY(ref string aValue, string aSuffix)
    {
    if (aValue.ToString() != "0")
      aValue = string.Format(@"{0} {1} {2}"
                        , Times.FormatDateTime("DD", Times.UnixToDateTime(Strings.SafeStrToInt(aValue)))
                        , Constants.MonthNamesOf[Times.MonthIndexOf(Times.UnixToDateTime(Strings.SafeStrToInt(aValue)))]
                        , Times.FormatDateTime("YYYY", Times.UnixToDateTime(Strings.SafeStrToInt(aValue)))
                        ) + aSuffix;
    else
      aValue = Constants.NA;
    }

    public static void FormatAsXRDDMMMMYYYY(ref string aValue)
    {
      Formats.FormatAsXRDDMMMMYYYY(ref aValue, "");
    }

    /// <summary>
    /// aFormat is imported as a TParameters list, and a parameter whose name equals aValue supplies
    /// the result. When none matches, a last parameter with an empty name serves as the default.
    /// With no match and no such default, or with an empty list, the result is the empty string.
    /// </summary>
    public static string FormatAsCASE(string aFormat, string aValue)
    {
      TParameters vFormatParameters = new TParameters();
      vFormatParameters.Import(aFormat);
      if (vFormatParameters.Count > 0)
      {
        object vCaseValue = null;
        // The matched value is cast rather than converted, so it must hold a string or null; the
        // default branch below calls ToString instead.
        if (vFormatParameters.GetValueByName(aValue, ref vCaseValue))
          return (string)vCaseValue;

        if (string.IsNullOrEmpty((vFormatParameters[vFormatParameters.Count - 1] as TParameter).Name))
          return (vFormatParameters[vFormatParameters.Count - 1] as TParameter).Value.ToString();
      }
      return "";
    }

    /// <summary>
    /// aValue and aFormat must both parse as integers, or the result is empty; aFormat is a
    /// power-of-ten exponent applied to aValue.
    /// </summary>
    public static string FormatAsSCALE(string aFormat, string aValue)
    {
      int vValue = 0;
      int vManEx = 0;
      string vResult = "";

      if (!Tools.TryStrToInt(aValue, ref vValue))
        return vResult;

      if (!Tools.TryStrToInt(aFormat, ref vManEx))
        return vResult;

      if (vManEx == 0)
        vResult = vValue.ToString();
      else
      if (vManEx > 0)
      {
        // For a positive exponent the product is cast to long, so it can exceed the int range.
        long vResultValue = (long)(System.Math.Round(vValue * System.Math.Pow(10, vManEx)));
        // For example, value 15 with exponent 3 becomes 15 × 1000 = 15000.
        vResult = vResultValue.ToString();
      }
      else
      {
        // A negative exponent divides: value 1234 with exponent -2 gives 12.34, with exactly two
        // decimals because the format is "F" plus the negated exponent, and the decimal separator
        // follows the current culture.
        double vResultValue = vValue * System.Math.Pow(10, vManEx);
        vResult = vResultValue.ToString("F" + (-vManEx).ToString()).Trim();
      }

      return vResult;
    }

    /// <summary>
    /// Returns true when aFormat is empty, which leaves aValue untouched, or when a branch handled
    /// it; false means no format name matched.
    /// </summary>
    public static bool Format(string aFormat, ref string aValue)
    {
      if (string.IsNullOrEmpty(aFormat))
        return true;

      // Parsed once for the date, DZ, SIGN and NegAsNA branches; IDENT, SCALE, CASE and the
      // XRDDMMMMYYYY forms work from the raw string.
      int vValue = Strings.SafeStrToInt(aValue);

      if(aFormat.Equals(Constants.Format_XYY)) 
        aValue = Tools.Iif(vValue != 0, Times.FormatDateTime("YY", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XYYYY))
        aValue = Tools.Iif(aValue != "0", Times.FormatDateTime("YYYY", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XMM))
        aValue = Tools.Iif(vValue != 0, Times.FormatDateTime("MM", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XMMMM))
        aValue = Tools.Iif(vValue != 0, Times.FormatDateTime("MMMM", Times.UnixToDateTime(vValue)));
      else
      if (aFormat.Equals(Constants.Format_XRMMMM))//родительный падеж
        aValue = Tools.Iif(vValue != 0, Constants.MonthNamesOf[Times.MonthIndexOf(Times.UnixToDateTime(vValue))]);
      else
      if(aFormat.Equals(Constants.Format_XDD))
        aValue = Tools.Iif(vValue != 0, Times.FormatDateTime("DD", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XDDMMYYYY))
        aValue = Tools.Iif(vValue == 0, Constants.NA, Times.FormatDateTime("DD.MM.YYYY", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XDDMMMMYYYY))
        aValue = Tools.Iif(vValue == 0, Constants.NA, Times.FormatDateTime("DDMMMMYYYY", Times.UnixToDateTime(vValue)));
      else
      if(aFormat.Equals(Constants.Format_XRDDMMMMYYYY))//g
        Formats.FormatAsXRDDMMMMYYYY(ref aValue);
      else
      if(aFormat.Equals(Constants.Format_XRDDMMMMYYYYY))//r
        Formats.FormatAsXRDDMMMMYYYY(ref aValue, " г.");
      else
      if(aFormat.Equals(Constants.Format_DZ))
      {
        if(vValue == 0)
          aValue = ""; 
        else
          aValue = vValue.ToString();
      }
      else
      if(aFormat.Equals(Constants.Format_IDENT))
        aValue = Strings.ToIdentifier(aValue);      
      else  
      if(aFormat.Equals(Constants.Format_SIGN))
      {
        if(vValue == 0)
          aValue = ""; 
        else
        if(vValue > 0)
          aValue = "+";
        else
          aValue = "-";
      }
      else
      if(aFormat.Equals(Constants.Format_NegAsNA))
      {
        if(vValue < 0)
          aValue = "не заполнено";
      }
      else
      if(Strings.Like(aFormat,Constants.Format_SCALE))
      {
        // Everything after the first Format_SCALE.Length characters becomes the exponent passed to
        // FormatAsSCALE.
        aFormat = aFormat.Substring(Constants.Format_SCALE.Length);
        aValue = Formats.FormatAsSCALE(aFormat, aValue);
      }
      else
      if(Strings.Like(aFormat,Constants.Format_CASE))
      {
        aFormat = aFormat.Substring(Constants.Format_CASE.Length);
        aValue = Formats.FormatAsCASE(aFormat, aValue);
      }
      else
        return false;
      return true;
    }
  }
}
