namespace LORVEBEX.Waves
{
  internal static class NativeMethods
  {
    /// <summary>
    /// The winmm result code for success.
    /// </summary>
    public const int MMSYSERR_NOERROR = 0;
  }
}
