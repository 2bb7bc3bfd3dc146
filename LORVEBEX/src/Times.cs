/*
 * Static helpers that convert between DateTime and Unix seconds, format DateTime as fixed-pattern
 * strings for logs and file names, and parse several fixed text layouts. Each TryParse method
 * reports failure by returning false and writes its ref result only on success, except the
 * overload that substitutes a default. The Now helpers pass local DateTime.Now to the matching
 * formatter.
 */
using System;
namespace LORVEBEX
{
	public static class Times
	{
		/// <summary>
		/// Kind is Unspecified, so the conversions neither shift by time zone nor check the Kind of
		/// their input.
		/// </summary>
		public static DateTime UnixZeroDateTime()
		{
			return new DateTime(1970, 1, 1);
		}
		public static DateTime UnixToDateTime(int aUnixDateTime)
		{
			// 86400 gives midnight one day after the epoch; negative values go before it.
			return Times.UnixZeroDateTime().Add(TimeSpan.FromSeconds(aUnixDateTime));
		}
		public static int DateTimeToUnix(DateTime aDateTime)
		{
			// Floor rounds toward earlier times, so 1.5 s after the epoch gives 1 and 0.5 s before
			// it gives -1.
			return (int)System.Math.Floor(aDateTime.Subtract(Times.UnixZeroDateTime()).TotalSeconds);
		}
		public static string DateTimeToLogString(DateTime aDateTime)
		{
			return aDateTime.ToString("yyyy.MM.dd HH:mm:ss");
		}
		public static string NowAsLogString()
		{
			return Times.DateTimeToLogString(DateTime.Now);
		}
		public static string DateTimeToYmdHmsString(DateTime aDateTime)
		{
			return aDateTime.ToString("yyyyMMdd_HHmmss");
		}
		public static string NowAsYmdHmsString()
		{
			return Times.DateTimeToYmdHmsString(DateTime.Now);
		}
		public static string DateTimeToFileNameString(DateTime aDateTime)
		{
			return aDateTime.ToString("yyyy-MM-dd HH-mm-ss");
		}
		public static string NowAsFileNameString()
		{
			return Times.DateTimeToFileNameString(DateTime.Now);
		}
		public static bool TryParseLongDataTimeString(string aDateTime, ref DateTime aResult)
		{
			// Splitting on single spaces must give exactly five fields, so a doubled space fails.
			// Field 1 is a month name matched in Constants.ShortMonthNames, and a not-found index
			// makes vMonth 0 or less.
			string[] vFields = aDateTime.Split(' ');
			bool result;
			if (vFields.Length != 5)
			{
				result = false;
			}
			else
			{
				int vMonth = 1 + Strings.IndexOf(Constants.ShortMonthNames, vFields[1]);
				if (vMonth <= 0)
				{
					result = false;
				}
				else
				{
					// Joins field 3, field 4, the month number and field 2 as "f3 f4.m.f2" and
					// leaves the rest to DateTime.Parse under the current culture. Only a
					// FormatException counts as failure.
					string vDateTimeText = string.Format("{0} {1}.{2}.{3}", new object[]
					{
						vFields[3],
						vFields[4],
						vMonth.ToString(),
						vFields[2]
					});
					try
					{
						aResult = DateTime.Parse(vDateTimeText);
					}
					catch (FormatException)
					{
						result = false;
						return result;
					}
					result = true;
				}
			}
			return result;
		}
		public static bool TryParseLongDataTimeString(string aDateTime, ref DateTime aResult, DateTime aDefault)
		{
			bool result;
			if (!Times.TryParseLongDataTimeString(aDateTime, ref aResult))
			{
				// On failure aResult is set to aDefault, so the caller always gets a usable value.
				aResult = aDefault;
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}
		public static bool TryParseDateAndTime_A(string aDateYYYYMMDD, string aTimeHHNNSS, ref DateTime aDateTime)
		{
			// The trimmed date must be exactly 8 characters (yyyyMMdd) and the time 6 (HHmmss),
			// both read by fixed positions.
			string vDate = aDateYYYYMMDD.Trim();
			string vTime = aTimeHHNNSS.Trim();
			bool result;
			if (vDate.Length != 8 || vTime.Length != 6)
			{
				result = false;
			}
			else
			{
				try
				{
					// A part out of range, such as month 13, returns false like a non-digit.
					aDateTime = new DateTime(int.Parse(vDate.Substring(0, 4)), int.Parse(vDate.Substring(4, 2)), int.Parse(vDate.Substring(6, 2)), int.Parse(vTime.Substring(0, 2)), int.Parse(vTime.Substring(2, 2)), int.Parse(vTime.Substring(4, 2)));
				}
				catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
				{
					result = false;
					return result;
				}
				result = true;
			}
			return result;
		}
		public static bool TryParseDateAndTime_B(string aDate_MM_DD_YYYY, string aTime_HH_NN_SS, ref DateTime aDateTime)
		{
			// Positions 2 and 5 are skipped unchecked, so slashes, dashes or any other separator
			// parse alike; the same goes for the time separators.
			string vDate = aDate_MM_DD_YYYY.Trim();
			string vTime = aTime_HH_NN_SS.Trim();
			bool result;
			if (vDate.Length != 10 || vTime.Length != 8)
			{
				result = false;
			}
			else
			{
				try
				{
					// As in the other parsers, an out-of-range value returns false.
					aDateTime = new DateTime(int.Parse(vDate.Substring(6, 4)), int.Parse(vDate.Substring(0, 2)), int.Parse(vDate.Substring(3, 2)), int.Parse(vTime.Substring(0, 2)), int.Parse(vTime.Substring(3, 2)), int.Parse(vTime.Substring(6, 2)));
				}
				catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
				{
					result = false;
					return result;
				}
				result = true;
			}
			return result;
		}
		public static bool TryParseDateAndTime_C(string aDate_DD_MM_YYYY, string aTime_HH_NN_SS, ref DateTime aDateTime)
		{
			string vDate = aDate_DD_MM_YYYY.Trim();
			string vTime = aTime_HH_NN_SS.Trim();
			bool result;
			if (vDate.Length != 10 || vTime.Length != 8)
			{
				result = false;
			}
			else
			{
				try
				{
					// Same layout as _B with day and month swapped: the day is read from position
					// 0 and the month from 3.
					aDateTime = new DateTime(int.Parse(vDate.Substring(6, 4)), int.Parse(vDate.Substring(3, 2)), int.Parse(vDate.Substring(0, 2)), int.Parse(vTime.Substring(0, 2)), int.Parse(vTime.Substring(3, 2)), int.Parse(vTime.Substring(6, 2)));
				}
				catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
				{
					result = false;
					return result;
				}
				result = true;
			}
			return result;
		}
		/// <summary>
		/// DD, MM, MMMM, YY and YYYY are the day, month, month name (of the current culture) and
		/// year fields; other characters are kept.
		/// </summary>
		public static string FormatDateTime(string aFormat, DateTime aDateTime)
		{
			// Only upper-case D and Y are lowered, e.g. DD.MM.YYYY becomes dd.MM.yyyy; MM and MMMM
			// already mean month number and month name to DateTime.ToString.
			return aDateTime.ToString(aFormat.Replace('D', 'd').Replace('Y', 'y'));
		}
		public static int MonthOf(DateTime aDateTime)
		{
			return aDateTime.Month;
		}
		public static int MonthIndexOf(DateTime aDateTime)
		{
			// Zero-based: January gives 0 and December gives 11.
			return Times.MonthOf(aDateTime) - 1;
		}
	}
}
