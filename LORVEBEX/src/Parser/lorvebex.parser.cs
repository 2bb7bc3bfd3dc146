/*
 * Scans the text in Data from a cursor, Position, moving it forward over whitespace, line breaks,
 * identifiers, numbers and single-character tokens. Most checks come in pairs: a plain form that
 * only answers, and a form taking an EExceptionKind that calls RaiseException on failure, where
 * peNoException makes that call return quietly. Lookahead methods such as TokenIs and IdentIs save
 * the cursor, scan and put it back, while the Skip and Find methods leave it after what they
 * consumed. SkipValue combines these to extract the text of a brace-delimited block that may
 * contain nested braces.
 */
using System;

namespace LORVEBEX.Parser
{
	public class TParser : TParserRoot
	{
		#region Raise

		/// <summary>
		/// The message names the error kind, adds the caller's detail in brackets and then up to 40
		/// characters of Data from the cursor; with 10 characters left, 9 are shown, and none at
		/// the last character or at the end.
		/// </summary>
		public void RaiseException(EExceptionKind aExceptionKind, string aMessage)
		{
			string mMessage;
			switch (aExceptionKind)
			{
				case EExceptionKind.peNoException:
				// peNoException returns before any message is built, so the plain check forms that
				// pass it never raise.
				return;
				case EExceptionKind.peDefaultException:
				mMessage = "Default exception";
				break;
				case EExceptionKind.peTokenIsExpected:
				mMessage = "Token expected";
				break;
				case EExceptionKind.peIdentifierIsExpected:
				mMessage = "Identifier expected";
				break;
				case EExceptionKind.peBracketIsExpected:
				mMessage = "Bracket expected";
				break;
				case EExceptionKind.pePropertyNotFound:
				mMessage = "Property not exists";
				break;
				case EExceptionKind.peClassNotFound:
				mMessage = "Class not exists";
				break;
				case EExceptionKind.peClassIsInvalid:
				mMessage = "Class is invalid";
				break;
				default:
				mMessage = "Undefined error";
				break;
			}
			mMessage = "TVxParser: '" + mMessage + "' [" + aMessage + "]" + Constants.CrLf;
			mMessage += Data.Substring(Position, Tools.GetInbound(System.Math.Min(40, Size - Position - 1), 0));
			Tools.RaiseException(mMessage);
		}

		public bool CheckResult(bool aResult, EExceptionKind aExceptionKind, string aMessage)
		{
			// The result is passed through unchanged, so a caller can still test it when the kind
			// does not raise.
			if (!aResult) RaiseException(aExceptionKind, aMessage);
			return aResult;
		}

		#endregion

		#region Check

		public bool IsNotEof()
		{
			// Position equal to Size means the whole text has been consumed.
			return Position < Size;
		}

		public bool IsNotEof(EExceptionKind aExceptionKind)
		{
			return CheckResult(IsNotEof(), aExceptionKind, "IsNotEof");
		}

		public bool IsWhiteSpace()
		{
			if (!IsNotEof()) return false;
			// The end-of-input test above keeps this one-character Substring within Data.
			return Strings.IsInWhiteSpaceCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsWhiteSpace(EExceptionKind aExceptionKind)
		{
			return CheckResult(IsWhiteSpace(), aExceptionKind, "IsWhiteSpace");
		}

		public bool IsCrLf()
		{
			if (!IsNotEof()) return false;
			return Strings.IsInCrLfCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsCrLf(EExceptionKind aExceptionKind)
		{
			return CheckResult(IsCrLf(), aExceptionKind, "IsCrLf");
		}

		public bool IsControlChar(EExceptionKind aExceptionKind)
		{
			return false;
		}

		public bool IsControlChar()
		{
			return IsControlChar(EExceptionKind.peNoException);
		}

		public bool IsAlphaChar()
        {
			if (!IsNotEof()) return false;
			return Strings.IsInAlphaCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsAlphaChar(EExceptionKind aExceptionKind)
		{
			if (IsAlphaChar()) return true;
			RaiseException(aExceptionKind, "IsAlphaChar");
			return false;
		}

		public bool IsFirstIdentChar()
		{
			if (!IsNotEof()) return false;
			return Strings.IsInFirstIdentCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsFirstIdentChar(EExceptionKind aExceptionKind)
		{
			if (IsFirstIdentChar()) return true;
			RaiseException(aExceptionKind, "IsFirstIdentChar");
			return false;
		}

		public bool IsIdentChar()
        {
			if (!IsNotEof()) return false;
			return Strings.IsInIdentCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsIdentChar(EExceptionKind aExceptionKind)
		{
			if (IsIdentChar()) return true;
			RaiseException(aExceptionKind, "IsIdentChar");
			return false;
		}

		public bool IsIdentCharEx()
		{
			if (!IsNotEof()) return false;
			return Strings.IsInIdentCharSetEx(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsIdentCharEx(EExceptionKind aExceptionKind)
		{
			if (IsIdentCharEx()) return true;
			RaiseException(aExceptionKind, "IsIdentCharEx");
			return false;
		}

		public bool IsDigitChar(EExceptionKind aExceptionKind)
		{
			if (!IsNotEof()) return false;
			return Strings.IsInDigitCharSet(Data.Substring(Position, 1).ToCharArray()[0]);
		}

		public bool IsDigitChar()
		{
			return IsDigitChar(EExceptionKind.peNoException);
		}

		public bool IsIdent(EExceptionKind aExceptionKind)
		{
			if (IsIdent()) return true;
			RaiseException(aExceptionKind, "IsIdent");
			return false;
		}

		public bool IsIdent()
        {
			return FindIdent();
		}

		public bool IdentIs(string aIdent, EExceptionKind aExceptionKind)
		{
			if (IdentIs(aIdent)) return true;
			RaiseException(aExceptionKind, "IdentIs");
			return false;
		}

		public bool IdentIs(string aIdent)
		{
			// The cursor is saved and restored, so this only peeks; SkipIdent also passes leading
			// spaces and line breaks, and the comparison is ordinal and case-sensitive.
			int mPos = Position;
			string mString = SkipIdent();
			mPosition = mPos;
			return (mString.Equals(aIdent));
		}

		public bool TokenIs(string aToken)
		{
			int mPos = Position;
			string mString = SkipToken();
			mPosition = mPos;
			// Same peek as IdentIs, but against any token, so single characters such as "{" can be
			// tested.
			return mString == aToken;
		}

		public bool TokenIs(string aToken, EExceptionKind aExceptionKind)
		{
			return CheckResult(TokenIs(aToken), aExceptionKind, aToken);
		}

		public bool CharIs(char aChar)
		{
			return Data.Substring(Position, 1).ToCharArray()[0] == aChar;
		}

		public bool CharIs(char aChar, EExceptionKind aExceptionKind)
		{
			return CheckResult(CharIs(aChar), aExceptionKind, aChar.ToString());
		}

		public bool TextIs(string aText, EExceptionKind aExceptionKind)
		{
			return false;
		}

		public bool TextIs(string aText)
		{
			return TextIs(aText, EExceptionKind.peNoException);
		}

		public bool FindSpace(EExceptionKind aExceptionKind)
		{
			return false;
		}

		public bool FindSpace()
		{
			return FindSpace(EExceptionKind.peNoException);
		}

		public bool FindCrLf(EExceptionKind aExceptionKind)
		{
			return false;
		}

		public bool FindCrLf()
		{
			return FindCrLf(EExceptionKind.peNoException);
		}

		public bool FindIdent(EExceptionKind aExceptionKind)
		{
			if (FindIdent()) return true;
			RaiseException(aExceptionKind, "IsIdent");
			return false;
		}

		public bool FindIdent()
        {
			// FindToken moves the cursor past spaces and line breaks before the first character is
			// tested, so even a false result can leave the cursor advanced.
			return (FindToken() && IsFirstIdentChar());
		}

		public bool FindControl(EExceptionKind aExceptionKind)
		{
			return false;
		}

		public bool FindControl()
		{
			return FindControl(EExceptionKind.peNoException);
		}

		public bool FindDigit()
		{
			return (FindToken() && IsDigitChar());
		}

		public bool FindDigit(EExceptionKind aExceptionKind)
		{
			return CheckResult(FindDigit(), aExceptionKind, string.Empty);
		}

		public bool FindToken()
		{
			// Alternates between skipping spaces and skipping line breaks until a character that
			// is neither remains; true means the cursor sits on it, false means the input ran out.
			while (IsNotEof())
			{
				SkipWhiteSpaces();
				if (!IsCrLf()) return true;
				SkipCrLfs();
			}
			return false;
		}

		public bool FindToken(string aToken, EExceptionKind aExceptionKind)
		{
			return CheckResult(FindToken(aToken), aExceptionKind, aToken);
		}

		public bool FindToken(string aToken)
		{
			while (IsNotEof())
			{
				// Tokens are consumed one by one until one equals aToken; stepping back by its
				// length leaves the cursor at its start, while on failure the cursor stays at the
				// end.
				if ((SkipToken() == aToken))
				{
					mPosition -= aToken.Length;
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Skip

		public string SkipToken()
		{
			// An empty string means no token is left.
			if (!FindToken() || !IsNotEof()) return string.Empty;
			// A character outside the identifier set is a one-character token such as '{' or ',';
			// an identifier character that may start an identifier begins one, and any other
			// begins a number.
			if (!IsIdentChar())           { mPosition++; return Data.Substring(Position - 1, 1); }
			if (IsFirstIdentChar())  return SkipIdent();
			return SkipNumber();
		}

		public string SkipWhiteSpaces()
		{
			int mPos = Position;
			while (IsWhiteSpace()) mPosition++;
			return Data.Substring(mPos, (Position - mPos));
		}

		public string SkipCrLfs()
		{
			int mPos = Position;
			while (IsCrLf()) mPosition++;
			return Data.Substring(mPos, (Position - mPos));
		}

		public string SkipIdent()
		{
			int mPos = Position;
			// FindIdent has already checked the first character, so it is taken directly; the
			// following ones are tested against the wider IsIdentCharEx set.
			if (FindIdent())
            {
				int mStart = Position;
				mPosition++;
				while (IsIdentCharEx()) mPosition++;
				return Data.Substring(mStart, (Position - mStart));
			}
			mPosition = mPos;
			return string.Empty;
		}

		public string SkipNumber()
		{
			int mPos = Position;
			// FindDigit has already checked the first digit, so it is taken directly before the
			// loop collects the rest.
			if (FindDigit())
			{
				int mStart = Position;
				mPosition++;
				while (IsDigitChar()) mPosition++;
				return Data.Substring(mStart, (Position - mStart));
			}
			mPosition = mPos;
			return string.Empty;
		}

		public string SkipControls()
		{
			return string.Empty;
		}

		public string SkipDigits()
		{
			return string.Empty;
		}

		public void SkipText(string aTex)
		{
		}

		public string SkipValue()
		{
			// Expects an opening brace as the next token and consumes it, so the returned text
			// starts just after it.
			TokenIs("{", EExceptionKind.peBracketIsExpected);
			SkipToken();
			int mStart = Position;
			int mWhat = 0;
			// Nesting depth: an inner '{' adds one and each '}' subtracts one, and the loop stops
			// at -1, the brace that closes the outer block; for "a{b}c}" the balance goes 1, 0,
			// -1.
			int mBalance = 0;
			while (IsNotEof())
			{
				// A value left unclosed raises, as FindFirstChar then finds no brace.
				mWhat = FindFirstChar("}{", EExceptionKind.peBracketIsExpected);
				switch (mWhat)
				{
					// FindFirstChar leaves the cursor on the brace; FindToken finds it there and
					// SkipToken steps over it.
					case 0: FindToken("}"); SkipToken(); mBalance--; break;
					case 1: mBalance++; FindToken("{"); SkipToken(); break;
				}
				if (mBalance < 0) break;
			}
			// After a closing brace the cursor is one past it, so one character is dropped to keep
			// that brace out of the result: for "{ab}" the value is "ab".
			return Data.Substring(mStart, (Position - mStart - Tools.Iif(mWhat == 0, 1, 0)));
		}

		public string SkipNote()
		{
			return string.Empty;
		}

		public int DispToken(string aToken, EExceptionKind aExceptionKind)
		{
			return 0;
		}

		public int FindFirstChar(string aChars, EExceptionKind aExceptionKind)
		{
			int mPos = Position;
            while (IsNotEof())
            {
                for (int i = 0; i < aChars.Length; i++)
                {
                    // The result is the position within aChars of the character found, so with
                    // "}{" a closing brace gives 0 and an opening one gives 1; the cursor is left
                    // on that character.
                    if (CharIs(aChars.Substring(i, 1).ToCharArray()[0])) return i;
                }
                mPosition++;
            }
            // When none of the characters occurs, the cursor returns to where the search began
            // before the error is raised.
            mPosition = mPos;
            RaiseException(aExceptionKind, aChars);
            return -1;
		}

		#endregion

		public bool IsFirst(string aToken1, string aToken2, EExceptionKind aExceptionKind)
		{
			return false;
		}

		public string CopyUntilToken(string aToken, EExceptionKind aExceptionKind)
		{
			int mPos = Position;
			// The copy runs from the cursor up to the start of aToken, leading whitespace
			// included, and the cursor is left on the token.
			if (FindToken(aToken)) return Data.Substring(mPos, (Position - mPos));
			mPosition = mPos;
			RaiseException(aExceptionKind, aToken);
			return string.Empty;
		}
	}
}
