/*
 * comctl32 image list constants and P/Invoke declarations for drawing an image, replacing an icon,
 * and reading or setting an image list's background colour and flags. Every function takes the
 * image list handle first, and colours are passed as int COLORREF values, with CLR_NONE and
 * CLR_DEFAULT as the special values.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace LORVEBEX.Windows
{
  public static class ComCtl32
  {
    /// <summary>
    /// ILC values describe image list storage: one colour depth ORed with ILC_MASK for a mask, for
    /// example ILC_COLOR32 | ILC_MASK = 0x21.
    /// </summary>
    public const int ILC_MASK = 0x00000001;
    public const int ILC_COLOR = 0x00000000;
    public const int ILC_COLORDDB = 0x000000FE;          // A Combination of ILC_COLOR And ILC_MASK.Use this For the old behaviour (Not recommended).

    public const int ILC_COLOR4  = 0x00000004;
    public const int ILC_COLOR8  = 0x00000008;
    public const int ILC_COLOR16 = 0x00000010;
    public const int ILC_COLOR24 = 0x00000018;
    public const int ILC_COLOR32 = 0x00000020;

    public const int ILC_PALETTE = 0x00000800;// (Not implemented)


    //From _BitWiseFlags
    public const int ILD_BLEND50 = 0x00000004;
    /// <summary>
    /// Some ILD values share bits: ILD_BLEND25 and ILD_FOCUS are both 2, and ILD_BLEND50 and
    /// ILD_SELECTED are both 4, so a style value cannot tell them apart.
    /// </summary>
    public const int ILD_BLEND25 = 0x00000002;
    public const int ILD_TRANSPARENT = 0x00000001;
    public const int ILD_NORMAL = 0x00000000;


    public const int ILD_SELECTED = 0x00000004;
    public const int ILD_FOCUS = 0x00000002;

    public const int ILD_MASK = 0x00000010;
    public const int ILD_IMAGE = 0x00000020;
    public const int ILD_ROP = 0x00000040;
    /// <summary>
    /// ILD_OVERLAYMASK covers bits 8 to 11, where an overlay image number is placed after a left
    /// shift by 8.
    /// </summary>
    public const int ILD_OVERLAYMASK = 0x00000F00;

    /// <summary>
    /// CLR_DEFAULT is negative because its top bit is set in a signed int, which lets both special
    /// colours fit the int colour parameters.
    /// </summary>
    public const int CLR_NONE = -1;
    public const int CLR_DEFAULT = -16777216;// $FF000000


    /// <summary>
    /// aWidth and aHeigth of 0 draw the whole image; the colour parameters take a colour, CLR_NONE
    /// or CLR_DEFAULT, and aStyle takes ILD flags.
    /// </summary>
    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern bool ImageList_DrawEx(IntPtr aImageListHandle
                                              , int aIndex
                                              , IntPtr aHDC
                                              , int aX
                                              , int aY
                                              , int aWidth
                                              , int aHeigth
                                              , int aBackColor
                                              , int aForeColor
                                              , int aStyle);

    /// <summary>
    /// Index -1 appends the icon; the result is the image's index, or -1 on failure.
    /// </summary>
    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern int ImageList_ReplaceIcon(IntPtr aImageListHandle
                                                  , int aIndex
                                                  , IntPtr aIconHandle);

    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern int ImageList_GetBkColor(IntPtr aImageListHandle);

    /// <summary>
    /// Returns the previous background colour.
    /// </summary>
    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern int ImageList_SetBkColor(IntPtr aImageListHandle
                                                 , int aColor);

    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern bool ImageList_SetFlags(IntPtr aImageListHandle
                                                , int aFlags);

    [DllImport("comctl32.dll", SetLastError = true)]
    public static extern int ImageList_GetFlags(IntPtr aImageListHandle);
  }
}
