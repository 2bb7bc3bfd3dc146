/*
 * Sound choices: None, Custom, or one of five named sounds.
 */
namespace LORVEBEX.Media
{
  public enum ESoundKind 
  { 
    None, 
    Custom,
    Asterisk, 
    Beep, 
    Exclamation, 
    Hand, 
    Question
  }
}
