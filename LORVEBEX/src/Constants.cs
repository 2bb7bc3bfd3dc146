/*
 * Holds the program's shared constants: line-break and tab strings, two Int32 codes, separator and
 * status texts, format tokens, file-dialog filters with default extensions, date-time patterns,
 * month and day names, hex digits and golden-ratio values. Apart from GoldLogDiff, which reads
 * GoldCut, no member depends on another. Static field initialisers run in textual order, so
 * GoldCut must stay declared above GoldLogDiff; if swapped, GoldCut would still be 0.0 when read,
 * and 1/ln(0) would give -0.0.
 */
using System;

namespace LORVEBEX
{
    /// <summary>
    /// Static and never instantiated; the string properties return fresh values on each read, while
    /// the fields are shared.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Follows the platform line break, unlike Cr and Lf, which are always single characters.
        /// </summary>
        public static String CrLf
        {
            // On Windows this is the two characters Cr followed by Lf; on Unix-like systems it is
            // Lf alone.
            get { return Environment.NewLine; }
        }

        public static String Cr
        {
            // A new string is built on each read.
            get { return new String('\u000D', 1); }
        }

        /// <summary>
        /// Cr + Lf always gives the two-character break, whatever the platform, unlike CrLf.
        /// </summary>
        public static String Lf
        {
            get { return new String('\u000A', 1); }
        }

        /// <summary>
        /// Like Cr and Lf, this builds a new one-character string on each read.
        /// </summary>
        public static String Tab
        {
            get { return new String('\u0009', 1); }
        }

        public const Int32 WDT_INPROC_CALL    = 0x48746457;
        public const Int32 WDT_REMOTE_CALL    = 0x52746457;

        public const String Separator               = "::";
        /// <summary>
        /// Separator with one space added on each side.
        /// </summary>
        public const String CaptionSuffixSeparator  = " :: ";
        public const String Untitled                = "Untitled";
        public const String Undefined               = "Undefined";

        public const String Unaccessible            = "Unaccessible";
        public const String NA                      = "n/a";

        /// <summary>
        /// Several tokens differ only by an R or by how many Y, M or D letters they hold, so
        /// changing one letter turns a value into another token.
        /// </summary>
        public const String Format_XYY              = "XYY";
        public const String Format_XYYYY            = "XYYYY";
        public const String Format_XMM              = "XMM";
        public const String Format_XMMMM            = "XMMMM";
        public const String Format_XRMMMM           = "XRMMMM";
        public const String Format_XDD              = "XDD";
        public const String Format_XDDMMYYYY        = "XDD.MM.YYYY";
        public const String Format_XDDMMMMYYYY      = "XDDMMMMYYYY";
        public const String Format_XRDDMMMMYYYY     = "XRDDMMMMYYYY";
        public const String Format_XRDDMMMMYYYYY    = "XRDDMMMMYYYYY";

        public const String Format_NegAsNA          = "NegAsNA";
        public const String Format_DZ               = "DZ";
        public const String Format_IDENT            = "IDENT";
        public const String Format_SIGN             = "SIGN";
        public const String Format_CASE             = "CASE#";
        public const String Format_SCALE            = "SCALE#";

        public const String UnassignedInstance      = "Unassigned Instance";
        public const String Processing              = "Processing...";
        public const String Downloading             = "Downloading...";
        public const String TestIsCompleted         = "The test is completed successfully.";

        /// <summary>
        /// Each filter is a run of description|pattern pairs, the format that the Windows Forms
        /// FileDialog.Filter property expects.
        /// </summary>
        public const String AllFileFilters          = "All files (*.*)|*.*";
        public const String ImageFileFilters        = "PNG (*.png)|*.png|Bitmap images (*.bmp)|*.bmp|GIF (*.gif)|*.gif|JPEG (*.jpg)|*.jpg";
        public const String DllFileFilters          = "DLL (*.dll)|*.dll";
        public const String A4MFileFilters          = "A4.Profi-T Model (*.a4m)|*.a4m";
        /// <summary>
        /// Default extensions carry no leading dot, as FileDialog.DefaultExt accepts.
        /// </summary>
        public const String A4MFileDefaultExt       = "a4m";
        public const String CSVFileFilters          = "Comma separated values files (*.csv)|*.csv|Text files (*.txt)|*.txt|All files (*.*)|*.*";
        public const String CSVFileDefaultExt       = "csv";
        public const String XmlFileFilters          = "XML files (*.xml)|*.xml";
        public const String XmlFileFileDefaultExt   = "xml";
        public const String MdfFileFilters          = "Microsoft database files (*.mdf)|*.mdf";
        public const String MdfFileFileDefaultExt   = "mdf";
        public const String BakFileFilters          = "Backup files (*.bak)|*.bak";
        public const String BakFileFileDefaultExt   = "bak";
        public const String TextFileFilters         = "Text files (*.txt)|*.txt";
        public const String TextFileFileDefaultExt  = "txt";
        public const String IntelHexFileFilters     = "Intel hex format files (*.hex)|*.hex";
        public const String IntelHexFileFileDefaultExt =    "hex";

        /// <summary>
        /// A culture name that CultureInfo accepts.
        /// </summary>
        public const String EnUS_Culture                    = "en-US";
        /// <summary>
        /// HH is the 24-hour clock in .NET format strings, so these patterns have no AM/PM marker.
        /// </summary>
        public const String DataTimeAsLogFormat             = "yyyy.MM.dd HH:mm:ss";
        public const String DataTimeAsYmdHmsFormat          = "yyyyMMdd_HHmmss";
        /// <summary>
        /// Uses dashes in place of the log format's dots and colons, because Windows file names
        /// cannot contain a colon.
        /// </summary>
        public const String DataTimeAsFileNameFormat        = "yyyy-MM-dd HH-mm-ss";

        /// <summary>
        /// Nominative month names indexed 0..11 from January; MonthNamesOf holds the genitive forms
        /// used after a day number.
        /// </summary>
        public static String[]  MonthNames      = new String[] { "январь", "февраль", "март", "апрель", "май", "июнь", "июль", "август", "сентябрь", "октябрь", "ноябрь", "декабрь" };
        public static String[]  MonthNamesOf    = new String[] { "января", "февраля", "марта", "апреля", "мая", "июня", "июля", "августа", "сентября", "октября", "ноября", "декабря" };
        /// <summary>
        /// Indexed 0..11 from January like MonthNames, so DateTime.Month must be reduced by one
        /// before it is used as an index.
        /// </summary>
        public static String[]  ShortMonthNames = new String[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        /// <summary>
        /// Indexed 0..6 from Sunday, the same order as DayOfWeek.
        /// </summary>
        public static String[]  ShortDayNames   = new String[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

        /// <summary>
        /// Index equals digit value, so a nibble 0..15 maps straight to its upper-case character.
        /// </summary>
        public static Char[]    HexadecimalChars    = new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        /// <summary>
        /// The 26 Latin capitals in order, so index i gives the (i+1)th letter; index 0 gives 'A'
        /// and index 25 gives 'Z'.
        /// </summary>
        public static String    UpperCaseAlphaCharSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// The golden ratio, about 1.618.
        /// </summary>
        public static Double    GoldCut = (System.Math.Sqrt(5.0) + 1.0) / 2.0;
        /// <summary>
        /// Reciprocal of the natural log of the golden ratio, about 2.078; multiplying ln(x) by it
        /// gives the logarithm base GoldCut.
        /// </summary>
        public static Double    GoldLogDiff = 1.0 / (1.0 * System.Math.Log(Constants.GoldCut));
    }
}
