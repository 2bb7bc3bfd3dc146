/*
 * Small-image indexes, with -1 for Empty; the four FlatArrow entries take consecutive values 39 to
 * 42.
 */
namespace LORVEBEX
{
  public static class TinyImageIndexes
  {
    public const int Empty = -1;//   = $FFFF;

    public const int UpArrow = 33;
    public const int DownArrow = 34;
    public const int Note = 38;

    public const int FlatArrow0   = 39;
    public const int FlatArrow90  = 40;
    public const int FlatArrow180 = 41;
    public const int FlatArrow270 = 42;
  }
}
