/*
 * Collects static string helpers: identifier shaping and checks, URL-style decoding,
 * bounds-tolerant substring and split, character-class tests, quoting, integer parsing with
 * defaults, case-insensitive prefix and suffix comparison, joining, line splitting and text
 * search. The search helpers use Section with inclusive SP and EP bounds. The character-class
 * predicates build on one another, so the identifier set is ASCII letters, digits and underscore.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using LORVEBEX.Collections;
using LORVEBEX.Types;

namespace LORVEBEX
{
	/// <summary>Summary description for Strings.</summary>
	public static class Strings
	{
		#region IdentString Funcktions...

		/// <summary>
		/// Only spaces and hyphens become underscores, so 'my-item 2' gives 'my_item_2'; other
		/// characters are kept.
		/// </summary>
		public static string ToIdentifier(string aSource)
		{
			return aSource.Replace(' ', '_').Replace('-', '_');
		}

		public static string ToIdentifier(string aSource, ECodeNotation aCodeNotation)
		{
			// Null and empty strings pass through unchanged. Pascal upper-cases and Camel
			// lower-cases only the first character, so 'foo bar' gives 'Foo_bar' or 'foo_bar'.
			if (string.IsNullOrEmpty(aSource)) return aSource;
			if (aCodeNotation == ECodeNotation.None) return ToIdentifier(aSource);
			char[] vChars = ToIdentifier(aSource).ToCharArray();
			if (aCodeNotation == ECodeNotation.Pascal) vChars[0] = char.ToUpper(vChars[0]);
			else if (aCodeNotation == ECodeNotation.Camel) vChars[0] = char.ToLower(vChars[0]);
			return new string(vChars);
		}

		#endregion

		#region Html

		/// <summary>
		/// Decodes form-URL text: '+' becomes a space byte, '%XX' becomes the byte from
		/// Tools.HexToByte, and any other character is encoded with Encoding.Default. All bytes are
		/// then decoded together with Encoding.Default, so a sequence such as '%C3%A4' forms one
		/// character only under a matching default code page.
		/// </summary>
		public static string FromHtml(string aSource)
		{
			if (string.IsNullOrEmpty(aSource)) return string.Empty;

			int vIndex;
			ArrayList vChars = new ArrayList();
			char vChar;
			for (vIndex = 0; vIndex < aSource.Length; vIndex++)
			{
				vChar = aSource[vIndex];
				if (vChar == '+')
				{
					vChars.Add((byte)' ');
				}
				else if (vChar == '%')
				{
					// Two characters must follow '%': for 'a%4' at index 1, 1 + 2 = 3 reaches the
					// length 3, so it throws.
					if (vIndex + 2 >= aSource.Length) throw new ArgumentException("ArgumentException: LORVEBEX.Strings.FromHtml: Position: " + vIndex.ToString());
					vChars.Add(Tools.HexToByte(aSource.Substring(vIndex + 1, 2)));
					vIndex += 2;
				}
				else
				{
					vChars.AddRange(Encoding.Default.GetBytes(aSource.Substring(vIndex, 1)));
				}
			}
			char[] vCharArray = Encoding.Default.GetChars((byte[])vChars.ToArray(typeof(byte)));
			return new string(vCharArray);
		}

		#endregion

		#region Substring Funktions...

		/// <summary>
		/// Clamps instead of throwing. A negative index shortens the count by the part before the
		/// string, and the count is cut to what remains. For 'hello', (-2, 4) becomes (0, 2) and
		/// gives 'he', and (3, 10) gives 'lo'. An index at or past the end, or a negative count,
		/// gives an empty string.
		/// </summary>
		public static string Substring(string aSource, int aIndex, int aCount)
		{
			if (aIndex < 0)
			{
				aCount = aIndex + aCount;
				aIndex = 0;
			}
			int vCount = aSource.Length - aIndex;
			if (vCount <= 0 || aCount < 0) return string.Empty;
			return aSource.Substring(aIndex, System.Math.Min(vCount, aCount));
		}

		public static string Substring(string aSource, int aIndex)
		{
			if (aSource.Length < aIndex) return string.Empty;
			return aSource.Substring(aIndex);
		}

		public static string Substring(string aSource, Section aSection)
		{
			// Bounds are inclusive, so SP 2 and EP 4 take three characters.
			return Substring(aSource, aSection.SP, (aSection.EP - aSection.SP) + 1);
		}

		#endregion

		#region Replace Funktions...

		public static string Replace(string aSource, int aIndex, int aCount, string aReplacing)
		{
			// No clamping happens here: aIndex and aIndex + aCount must lie within the string.
			return aSource.Substring(0, aIndex) + aReplacing + aSource.Substring(aIndex + aCount);
		}

		#endregion

		#region CaptionSuffix Funktions...

		public static string AddCaptionSuffix(string aCaption, string aSuffix)
		{
			// The separator is added only when both parts are non-empty; otherwise aCaption is
			// returned as given.
			if ((!string.IsNullOrEmpty(aCaption)) && (!string.IsNullOrEmpty(aSuffix))) return aCaption + Constants.CaptionSuffixSeparator + aSuffix;
			return aCaption;
		}

		#endregion

		#region AssemblyInfo Funktions...

		public static FileVersionInfo FileVersionInfo()
		{
			return Process.GetCurrentProcess().MainModule.FileVersionInfo;
		}

		#endregion

		#region Replicate Funktions...

		public static string Replicate(char aChar, int aCount)
		{
			return new string(aChar, Tools.GetInbound(aCount, 0));
		}

		public static string Replicate(char aChar, int aCount, int aMaxCount)
		{
			return new string(aChar, Tools.GetInbound(aCount, 0, aMaxCount, 0));
		}

		#endregion

		#region IfAdd Funktions...

		public static void IfAddLeadChar(ref string aString, bool aCondition, char aChar)
		{
			// The overloads without a condition use 'string is non-empty', so ' ' is put only
			// before existing text: 'abc' becomes ' abc' while '' stays ''.
			if (aCondition) aString = aChar + aString;
		}

		public static void IfAddLeadChar(ref string aString, bool aCondition)
		{
			IfAddLeadChar(ref aString, aCondition, ' ');
		}

		public static void IfAddLeadChar(ref string aString, char aChar)
		{
			IfAddLeadChar(ref aString, !string.IsNullOrEmpty(aString), aChar);
		}

		public static void IfAddLeadChar(ref string aString)
		{
			IfAddLeadChar(ref aString, !string.IsNullOrEmpty(aString), ' ');
		}

		#endregion

		#region Split Funktions...

		/// <summary>
		/// Each call returns the next piece in aResult and moves aStartIndex past the splitter,
		/// returning false once the end is reached. For 'a,b' with ',' the calls give 'a' (index
		/// 2), then 'b' (index 3), then false. A trailing splitter gives no final empty piece, and
		/// an empty source gives none at all.
		/// </summary>
		public static bool Split(string aSource, string aSplitter, ref int aStartIndex, ref string aResult)
		{
			// Veryfy Source Length
			if (aStartIndex >= aSource.Length)
			{
				return false;
			}
			
			int vSplitterIndex = aSource.IndexOf(aSplitter, aStartIndex);
			if (vSplitterIndex < 0)
			{
				if (aStartIndex == 0)
				{
					aResult = aSource;
				}
				else
				{
					aResult = aSource.Substring(aStartIndex);
				}
				aStartIndex = aSource.Length;
				return true;
			}
			aResult = aSource.Substring(aStartIndex, vSplitterIndex - aStartIndex);
			aStartIndex = vSplitterIndex + aSplitter.Length;
			return true;
		}

		public static string[] Split(string aSource, string aSeparator)
		{
			// Empty entries are kept, so 'a,,b' split on ',' gives three items.
			return aSource.Split(new string[] { aSeparator }, StringSplitOptions.None);
		}

		#endregion

		#region IndexOf Funktions...

		public static int IndexOf(string[] aStrings, string aString)
		{
			for (int vIndex = 0; vIndex < aStrings.Length; vIndex++)
			{
				if (aStrings[vIndex].Equals(aString)) return vIndex;
			}
			return -1;
		}

		/// <summary>
		/// Naive search in the first aBufferLength characters of the buffer, returning the match
		/// start or -1.
		/// </summary>
		public static int IndexOf(char[] aBuffer, int aBufferLength, char[] aToFind)
		{
			if (aToFind.Length <= 0) return -1;

			aBufferLength = System.Math.Min(aBuffer.Length, aBufferLength);
			if (aBufferLength < aToFind.Length) return -1;
			// This is now the number of possible start positions: a 10-char buffer and a 3-char
			// pattern give 8, so the inner loop never reads past the buffer.
			aBufferLength = (aBufferLength - aToFind.Length) + 1;
			for (int vBufferIndex = 0; vBufferIndex < aBufferLength; vBufferIndex++)
			{
				int vToFindIndex = 0;
				for (; vToFindIndex < aToFind.Length; vToFindIndex++)
				{
					if (!aBuffer[vBufferIndex+vToFindIndex].Equals(aToFind[vToFindIndex])) break;
				}
				if (vToFindIndex == aToFind.Length) return vBufferIndex;
			}

			return -1;
		}

		#endregion

		#region CharSet Funktions...

		public static bool IsInCrLfCharSet(char aChar)
		{
			switch ((int)aChar)
			{
				case 10:
					return true;
				case 13:
					return true;
				default:
					return false;
			}
		}

		public static bool IsInWhiteSpaceCharSet(char aChar)
		{
			// Only tab (9) and space (32) count; line breaks are tested separately above.
			switch ((int)aChar)
			{
				case 9:
					return true;
				case 32:
					return true;
				default:
					return false;
			}
		}

		public static bool IsInUpperAlphaCharSet(char aChar)
		{
			if (aChar < 'A') return false;
			if (aChar > 'Z') return false;
			return true;
		}

		public static bool IsInLowerAlphaCharSet(char aChar)
		{
			if (aChar < 'a') return false;
			if (aChar > 'z') return false;
			return true;
		}

		public static bool IsInDigitCharSet(char aChar)
		{
			if (aChar < '0') return false;
			if (aChar > '9') return false;
			return true;
		}

		public static bool IsInNumericCharSet(char aChar)
		{
			// Accepts characters that may appear in a number, not a validated number, so '+', '-'
			// and '.' pass wherever they occur.
			if (IsInDigitCharSet(aChar)) return true;
			if (aChar == '+') return true;
			if (aChar == '-') return true; 
			if (aChar == '.') return true; 
			return false;
		}

		public static bool IsInHexCharSet(char aChar)
		{
			if ((aChar >= '0') && (aChar <= '9')) return true;
			if ((aChar >= 'A') && (aChar <= 'F')) return true;
			if ((aChar >= 'a') && (aChar <= 'f')) return true;
			return false;
		}

		public static bool IsInAlphaCharSet(char aChar)
		{
			if (IsInUpperAlphaCharSet(aChar)) return true;
			if (IsInLowerAlphaCharSet(aChar)) return true;
			return false;
		}

		public static bool IsInFirstIdentCharSet(char aChar)
		{
			if (IsInAlphaCharSet(aChar)) return true;
			if (aChar == '_') return true;
			return false;
		}

		public static bool IsInIdentCharSet(char aChar)
		{
			if (IsInAlphaCharSet(aChar)) return true;
			if (IsInDigitCharSet(aChar)) return true;
			if (aChar == '_') return true;
			return false;
		}

		public static bool IsInIdentCharSetEx(char aChar)
		{
			if (IsInIdentCharSet(aChar)) return true;
			if (aChar == '.') return true;
			if (aChar == '+') return true;
			return false;
		}

		/// <summary>
		/// Rejects empty strings and a leading digit, then requires every character to be in the
		/// identifier set, so '_a1' passes while '1a' and 'a-b' fail.
		/// </summary>
		public static bool IsValidIdentifier (string aValue)
		{
			if (aValue.Length <= 0) return false;

			char[] vIdentChars = aValue.ToCharArray();
			if (IsInDigitCharSet(vIdentChars[0])) return false;
			for (int vIndex = 0; vIndex < vIdentChars.Length; vIndex++)
			{
				if (!IsInIdentCharSet(vIdentChars[vIndex])) return false;
			}

			return true;
		}

		#endregion

		#region Quote Funktions...

		public static string Quote(string aSource, char aQuote)
		{
			return aQuote + aSource + aQuote;
		}

		public static string Quote(string aSource)
		{
			return Quote(aSource, '"');
		}

		public static string Quote(string aSource, string aQuote)
		{
			return aQuote + aSource + aQuote;
		}

		public static string Quote(string aSource, char aLeftQuote, char aRightQuote)
		{
			return aLeftQuote + aSource + aRightQuote;
		}

		public static string Quote(string aSource, string aLeftQuote, string aRightQuote)
		{
			return aLeftQuote + aSource + aRightQuote;
		}

		#endregion

		#region Convert Funktions...

		/// <summary>
		/// aResult changes only when Tools.TryStrToInt succeeds, so the caller's value survives a
		/// failed parse.
		/// </summary>
		public static bool SetSafeStrToInt(string aValue, ref int aResult)
		{
			int vResult = 0;
			bool vSucess = Tools.TryStrToInt(aValue, ref vResult);
			if (vSucess) aResult = vResult;
			return vSucess;
		}

		public static int SafeStrToInt(string aValue, int aDefault)
		{
			int vResult = 0;
			if (SetSafeStrToInt(aValue, ref vResult)) return vResult;
			return aDefault;
		}

		public static int SafeStrToInt(string aValue)
		{
			return SafeStrToInt(aValue, 0);
		}

		#endregion

		#region Like Funktions...

		/// <summary>
		/// Compares only the overlapping length, ignoring case, so a prefix counts as alike: 'Hel'
		/// matches 'hello', and an empty string matches anything. RLike does the same at the ends.
		/// </summary>
		public static bool Like(string aStringA, string aStringB)
		{
			int vLength = System.Math.Min(aStringA.Length, aStringB.Length);
			return aStringA.Substring(0, vLength).ToUpper().Equals(aStringB.Substring(0, vLength).ToUpper());
		}

		public static bool RLike(string aStringA, string aStringB)
		{
			int vLength = System.Math.Min(aStringA.Length, aStringB.Length);
			return aStringA.Substring(aStringA.Length - vLength).ToUpper().Equals(aStringB.Substring(aStringB.Length - vLength).ToUpper());
		}

		#endregion

		#region ChatString Funktions...

		public static string EscapedEncode(string aSource)
		{
			return aSource;
		}

		public static string EscapedDecode(string aSource)
		{
			return aSource;
		}

		#endregion

		#region StringArray Funktions...

		public static string[] Merge(string[] aSourceA, string[] aSourceB)
		{
			// A null side yields the other array itself, not a copy; only when both are present is
			// a new array filled with A, then B.
			if (aSourceA == null && aSourceB == null) return null;
			if (aSourceA == null) return aSourceB;
			if (aSourceB == null) return aSourceA;
			string[] vDestination = new string[aSourceA.Length + aSourceB.Length];
			Array.Copy(aSourceA, 0, vDestination, 0, aSourceA.Length);
			Array.Copy(aSourceB, 0, vDestination, aSourceA.Length, aSourceB.Length);
			return vDestination;
		}

		public static string Merge(IEnumerator vEnumerator, string aSplitter)
		{
			StringBuilder vResult = new StringBuilder();
			// The splitter goes only between items: 'a','b','c' with ', ' gives 'a, b, c', and an
			// empty sequence gives ''. Items are cast to string.
			if (vEnumerator.MoveNext())
			{
				vResult.Append((string)vEnumerator.Current);
			}
			else return string.Empty;
			while (vEnumerator.MoveNext())
			{
				vResult.Append(aSplitter);
				vResult.Append((string)vEnumerator.Current);
			};
			return vResult.ToString();
		}

		public static string Merge(StringEnumerator vEnumerator, string aSplitter)
		{
			StringBuilder vResult = new StringBuilder();
			if (vEnumerator.MoveNext())
			{
				vResult.Append(vEnumerator.Current);
			}
			else return string.Empty;
			while (vEnumerator.MoveNext())
			{
				vResult.Append(aSplitter);
				vResult.Append(vEnumerator.Current);
			};
			return vResult.ToString();
		}

		public static string[] TextToStringArray(string aSource)
		{
			if (aSource == null) return null;
			// Line endings become the Cr constant in two passes, CrLf before Lf, and the text is
			// then split on Cr's characters; empty entries are kept.
			string vText = aSource.Replace(Constants.CrLf, Constants.Cr);
			vText = vText.Replace(Constants.Lf, Constants.Cr);
			return vText.Split(Constants.Cr.ToCharArray());
		}

		public static void TextToArrayList(string aSource, ArrayList aArrayList)
		{
			// The list is cleared even when aSource is null.
			aArrayList.Clear();
			string[] vArray = TextToStringArray(aSource);
			if (vArray == null) return;
			aArrayList.AddRange(vArray);
		}

		#endregion

		/// <summary>
		/// Returns the leading run of tabs and spaces, such as a line's indentation.
		/// </summary>
		public static string GetWhiteSpaceIdent(string aSource)
		{
			if (string.IsNullOrEmpty(aSource)) return string.Empty;

			int vEndIndex = 0;
			char[] vChars = aSource.ToCharArray();
			for (int vIndex = 0; vIndex < vChars.Length; vIndex++)
			{
				if (!IsInWhiteSpaceCharSet(vChars[vIndex])) break;
				vEndIndex += 1;
			}
			return new string(vChars, 0, vEndIndex);
		}

		/// <summary>
		/// First, aIn is replaced by the output of Tools.Intersect with the whole string's range.
		/// On success aResult holds only the text between the markers: for 'a[bc]d' with '[' and
		/// ']' over the whole string it becomes SP 2, EP 3. On failure aResult is left untouched.
		/// </summary>
		public static bool Find(string aSource, string aStart, string aFinish, Section aIn, ref Section aResult)
		{
			// Veryfy aIn
			if (!Tools.Intersect(new Section(0, aSource.Length - 1), aIn, out aIn))
			{
				return false;
			}
			// Find aStart
			int vStart = aSource.IndexOf(aStart, aIn.SP);
			// The start marker must end before aIn.EP, while the finish marker may end at EP.
			if ((vStart < 0) || ((vStart + aStart.Length) > aIn.EP))
			{
				return false;
			}
			// Find aFinish
			int vFinish = aSource.IndexOf(aFinish, vStart + aStart.Length);
			if ((vFinish < 0) || ((vFinish + aFinish.Length - 1) > aIn.EP))
			{
				return false;
			}
			// Set Result
			aResult.SP = vStart + aStart.Length;
			aResult.EP = vFinish - 1;
			return true;
		}

		/// <summary>
		/// Grows one position into the run around it: a whole identifier if that character is in
		/// the identifier set, otherwise the surrounding non-identifier run. For 'ab cd', SP 4
		/// gives SP 3, EP 4, and SP 2 (the space) gives SP 2, EP 2.
		/// </summary>
		public static bool FindWholeWord(string aSource, ref Section aSection)
		{
			// Veryfy aSection
			if (!Tools.Between(aSection.SP, 0, aSource.Length - 1)) return false;
			aSection.EP = aSection.SP;
			// Expand backwards
			char[] vArray = aSource.ToCharArray();
			if (IsInIdentCharSet(vArray[aSection.SP]))
			{
				while (aSection.SP > 0)
				{
					if (!IsInIdentCharSet(vArray[aSection.SP - 1])) break;
					aSection.SP -= 1;
				}
				// Expand forewards
				while (aSection.EP < (vArray.Length))
				{
					if (!IsInIdentCharSet(vArray[aSection.EP])) break;
					aSection.EP += 1;
				}
			}
			else
			{
				while (aSection.SP > 0)
				{
					if (IsInIdentCharSet(vArray[aSection.SP - 1])) break;
					aSection.SP -= 1;
				}
				// Expand forewards
				while (aSection.EP < (vArray.Length))
				{
					if (IsInIdentCharSet(vArray[aSection.EP])) break;
					aSection.EP += 1;
				}
			}
			// The forward loops stop one past the run, so EP steps back to its last character.
			aSection.EP -= 1;
			return true;
		}

		/// <summary>
		/// Searches from X on line Y, then from the start of each following line. A hit moves
		/// aStartPoint to it; otherwise the point is unchanged. A match at X itself is returned, so
		/// repeating the search needs a larger X.
		/// </summary>
		public static bool FindForward(TStringList aStrings, string aFindWhat, ref Point aStartPoint)
		{
			if (aStrings == null || string.IsNullOrEmpty(aFindWhat)) return false;
			for (int vStringIndex = aStartPoint.Y; Tools.Between(vStringIndex, 0, aStrings.Count - 1); vStringIndex++)
			{
				int vIndex;
				if (vStringIndex == aStartPoint.Y)
				{
					vIndex = aStrings[vStringIndex].IndexOf(aFindWhat, aStartPoint.X);
				}
				else
				{
					vIndex = aStrings[vStringIndex].IndexOf(aFindWhat);
				};
				if (vIndex >= 0)
				{
					aStartPoint.X = vIndex;
					aStartPoint.Y = vStringIndex;
					return true;
				}
			}
			return false;
		}

		public static bool FindBackward(TStringList aStrings, string aFindWhat, ref Point aStartPoint)
		{
			if (aStrings == null || string.IsNullOrEmpty(aFindWhat)) return false;
			for (int vStringIndex = aStartPoint.Y; Tools.Between(vStringIndex, 0, aStrings.Count - 1); vStringIndex--)
			{
				int vIndex;
				if (vStringIndex == aStartPoint.Y)
				{
					// Only the first X + length - 1 characters are searched, so a match must start
					// before X. For 'abcabc', 'abc' and X 3, the prefix is 'abcab' and the hit is
					// at 0, so repeating from a found match moves to the previous one.
					vIndex = Strings.Substring(aStrings[vStringIndex], 0, aStartPoint.X + aFindWhat.Length - 1).LastIndexOf(aFindWhat);
				}
				else
				{
					vIndex = aStrings[vStringIndex].LastIndexOf(aFindWhat);
				};
				if (vIndex >= 0)
				{
					aStartPoint.X = vIndex;
					aStartPoint.Y = vStringIndex;
					return true;
				}
			}
			return false;
		}

		public static bool FindString(TStringList aStrings, string aFindWhat, bool aBackwardSearch, ref Point aStartPoint)
		{
			if (aBackwardSearch) return Strings.FindBackward(aStrings, aFindWhat, ref aStartPoint);
			return Strings.FindForward(aStrings, aFindWhat, ref aStartPoint);
		}

		public static string ToHexString(byte[] aSource)
		{
			// BitConverter gives upper-case pairs joined by hyphens, which are removed: {0x1F,
			// 0xA0} gives '1FA0'.
			return BitConverter.ToString(aSource).Replace("-", string.Empty);
		}

		public static string ToHexString(byte aSource)
		{
			return ToHexString(new byte[] { aSource });
		}

		public static string ToHexString(Int32 aSource)
		{
			// Bytes come in machine order, so on little-endian systems 258 gives '02010000'.
			return ToHexString(BitConverter.GetBytes(aSource));
		}

		/// <summary>
		/// Swaps each character pair and keeps an odd last character, so 'abcde' gives 'badce'.
		/// </summary>
		public static string TwoCharSwap(string aSource)
		{
			StringBuilder vResult = new StringBuilder();
			for (int vIndex = 0; vIndex < aSource.Length/2; vIndex++)
			{
				vResult.Append(aSource[(vIndex * 2) + 1]);
				vResult.Append(aSource[(vIndex * 2)]);
			}
			if ((aSource.Length%2) != 0) vResult.Append(aSource[aSource.Length - 1]);
			return vResult.ToString();
		}
	}
}
