/*
 * Win32 handle sentinels and the full-access mask for mapped file views.
 */
namespace LORVEBEX.Windows
{
  public static class Consts
  {
    public const int NULL_HANDLE = 0;
    public const int INVALID_HANDLE_VALUE = -1;
    public const int FILE_MAP_ALL_ACCESS = 983071;
  }
}
