/*
 * Parser error kinds; peNoException is first, so a default or zeroed value means no error, and the
 * other members name the failure.
 */
namespace LORVEBEX.Parser
{
  public enum EExceptionKind { peNoException
                             , peDefaultException
                             , peTokenIsExpected
                             , peIdentifierIsExpected
                             , peBracketIsExpected
                             , pePropertyNotFound
                             , peClassNotFound
                             , peClassIsInvalid
                             }
}
