using System;
using System.Runtime.InteropServices;
using LORVEBEX.Types;

namespace LORVEBEX.Windows
{
    /// <summary>
    /// Win32 GDI32 diretiva DllImport.
    /// </summary>
    /// <remarks>
    /// Interface para simplificar a chamada para API que necessitam de um contexto de desenho como parametro
    /// </remarks>
    /// <version>2005.09.14</version>
    public static class Gdi32
    {
        /// <summary>
        /// Field order and widths follow the native PIXELFORMATDESCRIPTOR. Sequential layout gives
        /// 2 + 2 + 4 + twenty one-byte fields + 3 x 4 = 40 bytes with no padding, because
        /// dwLayerMask falls on offset 28. Reordering or retyping any field shifts every field
        /// after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PixelFormatDescriptor
        {
            public UInt16 nSize;
            public UInt16 nVersion;
            public uint dwFlags;
            public byte iPixelType;
            public byte cColorBits;
            public byte cRedBits;
            public byte cRedShift;
            public byte cGreenBits;
            public byte cGreenShift;
            public byte cBlueBits;
            public byte cBlueShift;
            public byte cAlphaBits;
            public byte cAlphaShift;
            public byte cAccumBits;
            public byte cAccumRedBits;
            public byte cAccumGreenBits;
            public byte cAccumBlueBits;
            public byte cAccumAlphaBits;
            public byte cDepthBits;
            public byte cStencilBits;
            public byte cAuxBuffers;
            public byte iLayerType;
            public byte bReserved;
            public uint dwLayerMask;
            public uint dwVisibleMask;
            public uint dwDamageMask;

            public void Initialize()
            {
                // Call this before ChoosePixelFormat or SetPixelFormat. nSize must hold the
                // marshalled size, which is 40 with the fields as declared. The version field is
                // left for the caller to set.
                this.nSize = (UInt16)Marshal.SizeOf(this);
            }
        }

        /// <summary>
        /// TRGBQuad class.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RGBQuad
        {
            /// <summary>
            /// The byte order blue, green, red, alpha matches the RGBQUAD layout in memory. Pack =
            /// 1 keeps the struct at 4 bytes, so an array of these lines up with 32-bit pixels.
            /// </summary>
            private byte Blue;
            private byte Green;
            private byte Red;
            private byte Alpha;

            /// <summary>
            /// The alpha of aColor is ignored and only aAlpha is stored. The color channels are not
            /// scaled by it.
            /// </summary>
            public void Assign(byte aAlpha, System.Drawing.Color aColor)
            {
                this.Blue = aColor.B;
                this.Green = aColor.G;
                this.Red = aColor.R;
                this.Alpha = aAlpha;
            }
        }

        /// <summary>
        /// Win32 GDI32 Structure BITMAPINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BitmapInfo
        {
            /// <summary>
            /// The header comes first, then a single 4-byte color entry, so with Pack = 1 the
            /// struct is 12 + 4 = 16 bytes. Only one color entry fits.
            /// </summary>
            public BitmapInfoHeader bmiHeader;
            public int bmiColors;

            public void Initialize(short aWidth, short aHeigth, short aBitCount)
            {
                this.bmiHeader.Initialize(aWidth, aHeigth, aBitCount);
                this.bmiColors = 0;
            }
        }

        /// <summary>
        /// Win32 GDI32 Structure BITMAPINFOHEADER.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BitmapInfoHeader
        {
            /// <summary>
            /// A 4-byte size followed by four 16-bit fields makes 12 bytes under Pack = 1. This is
            /// the compact core header form, so width and height are limited to the short range, at
            /// most 32767.
            /// </summary>
            public int bcSize;
            public short bcWidth;
            public short bcHeight;
            public short bcPlanes;
            public short bcBitCount;

            public void Initialize(short aWidth, short aHeigth, short aBitCount)
            {
                // bcSize receives 12 from the marshalled layout. The native call uses the header
                // size to tell which header form it was given.
                this.bcSize = Marshal.SizeOf(this);
                this.bcWidth = aWidth;
                this.bcHeight = aHeigth;
                // The plane count must be 1 for device-independent bitmaps.
                this.bcPlanes = 1;
                this.bcBitCount = aBitCount;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            /// <summary>
            /// Set biSize to the header size alone, 40 bytes. The whole struct marshals to 40 + 256
            /// x 4 = 1064 bytes because of the color table.
            /// </summary>
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
            /// <summary>
            /// The color table always marshals as 256 entries, enough for an 8-bit palette.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public uint[] cols;
        }


        /// <summary>
        /// Draws a rectangle. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "Rectangle", SetLastError = true)]
        public static extern bool Rectangle(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2);

        /// <summary>
        /// Draws a line from the current position up to, but not including, the specified point. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "LineTo", SetLastError = true)]
        public static extern bool LineTo(IntPtr aHDC, int aX, int aY);

        /// <summary>
        /// Moves the current position to the specified point. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "MoveToEx", SetLastError = true)]
        public static extern bool MoveToEx(IntPtr aHDC, int aX, int aY, int aPPoint);

        /// <summary>
        /// Writes a character string at the specified location. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "TextOut", SetLastError = true)]
        public static extern bool TextOut(IntPtr aHDC, int aX, int aY, String aText, int aLength);

        /// <summary>
        /// aCharWidth may be null for default spacing. aLength counts the characters of aText.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "ExtTextOut", SetLastError = true)]
        public unsafe static extern bool ExtTextOut(System.IntPtr aHDC, int aX, int aY, int aOptions, Rectangle* aRectangle, System.String aText, int aLength, int[] aCharWidth);

        /// <summary>
        /// Sets the current device context (DC) brush color. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetDCBrushColor", SetLastError = true)]
        public static extern int SetDCBrushColor(IntPtr aHDC, int aColor);

        /// <summary>
        /// Sets the current device context (DC) pen color. 
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetDCPenColor", SetLastError = true)]
        public static extern int SetDCPenColor(IntPtr aHDC, int aColor);

        /// <summary>
        /// Color arguments here and in the other color setters are COLORREF values with red in the
        /// low byte: pure red is 0x000000FF and pure blue is 0x00FF0000. Each setter returns the
        /// previous color.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetBkColor", SetLastError = true)]
        public static extern int SetBkColor(IntPtr aHDC, int aColor);

        [DllImport("gdi32.dll", EntryPoint = "SetBkMode", SetLastError = true)]
        public static extern int SetBkMode(IntPtr aHDC, int aBkMode);

        [DllImport("gdi32.dll", EntryPoint = "SetTextColor", SetLastError = true)]
        public static extern int SetTextColor(IntPtr aHDC, int aColor);

        /// <summary>
        /// The pen belongs to the caller and must be released with DeleteObject once it is
        /// deselected.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreatePen", SetLastError = true)]
        public static extern System.IntPtr CreatePen(int aPenStyle, int aWidth, int aColor);

        [DllImport("gdi32.dll", EntryPoint = "GetTextAlign", SetLastError = true)]
        public static extern int GetTextAlign(IntPtr aHDC);

        [DllImport("gdi32.dll", EntryPoint = "SetTextAlign", SetLastError = true)]
        public static extern int SetTextAlign(IntPtr aHDC, int aOptions);

        /// <summary>
        /// Returns the object that was selected before. Select it back before deleting the object
        /// created here or deleting the DC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SelectObject", SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr aHDC, IntPtr aObjectHandle);

        /// <summary>
        /// An object still selected into a DC must not be deleted. Handles from GetStockObject need
        /// no deletion.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
        public static extern bool DeleteObject(IntPtr aObjectHandle);

        public enum StockLogicalObjects : int
        {
            WHITE_BRUSH = 0,
            LTGRAY_BRUSH = 1,
            GRAY_BRUSH = 2,
            DKGRAY_BRUSH = 3,
            BLACK_BRUSH = 4,
            /// <summary>
            /// NULL_BRUSH and HOLLOW_BRUSH are the same stock object, both 5. No member has the
            /// value 9.
            /// </summary>
            NULL_BRUSH = 5,
            HOLLOW_BRUSH = 5,
            WHITE_PEN = 6,
            BLACK_PEN = 7,
            NULL_PEN = 8,
            OEM_FIXED_FONT = 10,
            ANSI_FIXED_FONT = 11,
            ANSI_VAR_FONT = 12,
            SYSTEM_FONT = 13,
            DEVICE_DEFAULT_FONT = 14,
            DEFAULT_PALETTE = 15,
            SYSTEM_FIXED_FONT = 16,
            DEFAULT_GUI_FONT = 17,
            /// <summary>
            /// While selected, DC_BRUSH and DC_PEN take their color from SetDCBrushColor and
            /// SetDCPenColor.
            /// </summary>
            DC_BRUSH = 18,
            DC_PEN = 19,
        }

        [DllImport("gdi32.dll", EntryPoint = "GetStockObject", SetLastError = true)]
        public static extern System.IntPtr GetStockObject(int aStockLogicalObject);

        [DllImport("gdi32.dll", EntryPoint = "DrawFocusRect", SetLastError = true)]
        public unsafe static extern bool DrawFocusRect(System.IntPtr aHDC, Rectangle* aRectangle);

        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        public static extern System.IntPtr CreateSolidBrush(int aColor);

        /// <summary>
        /// The caller owns the region handle. SelectClipRgn keeps its own copy, so the region can
        /// be deleted right after it is selected.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgnIndirect", SetLastError = true)]
        public unsafe static extern System.IntPtr CreateRectRgnIndirect(Rectangle* aRectangle);

        [DllImport("gdi32.dll", EntryPoint = "SelectClipRgn", SetLastError = true)]
        public static extern System.IntPtr SelectClipRgn(System.IntPtr aHDC, System.IntPtr aClipRegion);

        /// <summary>
        /// Returns a 1-based format index, or 0 when no format matches. nSize must be set first.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "ChoosePixelFormat", SetLastError = true)]
        public static extern int ChoosePixelFormat(System.IntPtr aHDC, ref PixelFormatDescriptor aPixelFormatDescriptor);

        /// <summary>
        /// A window's pixel format can be set only once.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SetPixelFormat", SetLastError = true)]
        public static extern int SetPixelFormat(System.IntPtr aHDC, int aPixelFormat, ref PixelFormatDescriptor aPixelFormatDescriptor);

        [DllImport("gdi32.dll", EntryPoint = "SwapBuffers", SetLastError = true)]
        public static extern int SwapBuffers(System.IntPtr aHDC);

        /// <summary>
        /// aRasterOptions is a raster-operation code. SRCCOPY, 0x00CC0020, copies the source
        /// unchanged.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt", SetLastError = true)]
        public static extern bool BitBlt(IntPtr aDestinationHDC, int aDestinationLeft, int aDestinationTop, int aDestinationWidth, int aDestinationHeight, IntPtr aSourceHDC, int aSourceLeft, int aSourceTop, int aRasterOptions);

        /// <summary>
        /// Pass the window or screen DC here. A new memory DC holds a 1 x 1 monochrome bitmap, so
        /// passing one gives a monochrome bitmap.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap", SetLastError = true)]
        public static extern System.IntPtr CreateCompatibleBitmap(System.IntPtr aHDC, int aWidth, int aHeight);

        /// <summary>
        /// aBits receives the pixel memory of the new section and stays valid only until the bitmap
        /// is deleted. With a zero section handle the system allocates that memory.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateDIBSection", SetLastError = true)]
        public unsafe static extern System.IntPtr CreateDIBSection(System.IntPtr aHDC, BitmapInfo* aBitmapInfo, int aUsage, RGBQuad** aBits, System.IntPtr aSectionHandle, int aBitOffset);

        /// <summary>
        /// This overload is declared without SetLastError, so Marshal.GetLastWin32Error says
        /// nothing about why it failed.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO bmi, uint Usage, out IntPtr bits, IntPtr hSection, uint dwOffset);
        /// <summary>
        /// Select a bitmap into the new DC before drawing to it. Release the DC with DeleteDC, not
        /// ReleaseDC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        public static extern System.IntPtr CreateCompatibleDC(System.IntPtr aHDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC", SetLastError = true)]
        public static extern System.IntPtr DeleteDC(System.IntPtr aHDC);

        /// <summary>
        /// Pairs with handles from GetDC or GetWindowDC, not with DCs from CreateCompatibleDC.
        /// Returns 1 when the DC is released.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true)]
        public static extern int ReleaseDC(IntPtr aHWnd, IntPtr aHDC);

        /// <summary>
        /// The StretchBlt function copies a bitmap from a source rectangle into a destination rectangle, stretching or compressing the bitmap to fit the dimensions of the destination rectangle, if necessary. The system stretches or compresses the bitmap according to the stretching mode currently set in the destination device context.
        /// </summary>
        /// <param name="hdc">Handle to the destination device context.</param>
        /// <param name="X">Specifies the x-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="Y">Specifies the y-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="W">Specifies the width, in logical units, of the destination rectangle.</param>
        /// <param name="H">Specifies the height, in logical units, of the destination rectangle.</param>
        /// <param name="hSrcDC">Handle to the source device context.</param>
        /// <param name="xSrc">Specifies the x-coordinate, in logical units, of the upper-left corner of the source rectangle.</param>
        /// <param name="ySrc">Specifies the y-coordinate, in logical units, of the upper-left corner of the source rectangle.</param>
        /// <param name="nSrcWidth">Specifies the width, in logical units, of the source rectangle.</param>
        /// <param name="nSrcHeight">Specifies the height, in logical units, of the source rectangle.</param>
        /// <param name="dwRop">Specifies a raster-operation code. These codes define how the color data for the source rectangle is to be combined with the color data for the destination rectangle to achieve the final color.</param>
        /// <returns>If the function succeeds, the return value is nonzero. If the function fails, the return value is zero.</returns>
        [DllImport("gdi32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern bool StretchBlt
        (
            IntPtr hdc,
            int X,
            int Y,
            int W,
            int H,
            IntPtr hSrcDC,
            int xSrc,
            int ySrc,
            int nSrcWidth,
            int nSrcHeight,
            int dwRop
        );
        /// <summary>
        /// The SetStretchBltMode function sets the bitmap stretching mode in the specified device context.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="nStretchMode">
        /// Specifies the stretching mode. This parameter can be one of the following values:
        /// 
        /// BLACKONWHITE 
        /// Performs a logical-AND operation using the color values for the eliminated and existing pixels. If the bitmap is a monochrome bitmap, this mode preserves black pixels at the expense of white pixels.
        /// 
        /// COLORONCOLOR 
        /// Deletes the pixels. This mode deletes all eliminated lines of pixels without trying to preserve their information.
        /// 
        /// HALFTONE 
        /// Maps pixels from the source rectangle into blocks of pixels in the destination rectangle. The average color over the destination block of pixels approximates the color of the source pixels.
        /// After setting the HALFTONE stretching mode, an application must also call the SetBrushOrgEx function to set the brush origin. If it fails to do so, brush misalignment occurs.
        /// 
        /// In Windows 95/98/Me and Windows NT, setting the HALFTONE stretching mode causes the brush origin to be set automatically to the value specified in the lpPoint parameter. 
        /// 
        /// STRETCH_ANDSCANS Same as BLACKONWHITE.
        /// 
        /// STRETCH_DELETESCANS Same as COLORONCOLOR.
        /// 
        /// STRETCH_HALFTONE Same as HALFTONE.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is the previous stretching mode. If the function fails, the return value is zero.
        /// </returns>
        [DllImport("gdi32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern int SetStretchBltMode
        (
            IntPtr hDC,
            int nStretchMode
        );

        /// <summary>
        /// lppt receives the previous origin. Because it is passed by ref, a Point variable is
        /// required even when that value is unused.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool SetBrushOrgEx(IntPtr hdc, int nXOrg, int nYOrg, [MarshalAs(UnmanagedType.Struct)] ref System.Drawing.Point lppt);	
    }
}
