namespace LORVEBEX
{
  /// <summary>
  /// The project that models are loaded into and saved with; models only hold and pass it on.
  /// </summary>
  public class TProject
  {
  }
}
