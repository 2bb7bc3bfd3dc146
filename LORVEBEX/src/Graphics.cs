/*
 * Static helpers for GDI and GDI+ drawing and raw image work: colour packing and mixing, mirroring
 * and quarter-turn rotation of points and rectangles around a pivot, and mapping of logical
 * coordinates to screen coordinates through a TViewPort before drawing on a device context. It
 * also draws a selection frame with resize lugs and computes orthogonal connector routes. The
 * public GetRoutePoints rotates and mirrors its input into one fixed frame, calls the private
 * router, then maps the result back. Byte-array and int-grid methods cut out, paste, mask, shrink
 * and rotate image data. The nested TGrid, TColorSnippet and TTextStyleSnippet cache brushes and
 * pens that their setters discard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using LORVEBEX.Types;
using LORVEBEX.Windows;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

using PGB = System.Drawing.Graphics;
using Rectangle = System.Drawing.Rectangle;

using System.Drawing.Text;

namespace LORVEBEX
{
	/// <summary>
	/// Holds no instance state; the only shared field is the string format below, and a few methods
	/// read the Global image lists.
	/// </summary>
	public static class Graphics
	{
		/// <summary>
		/// One StringFormat shared by every call of the GDI+ DrawString overload. Each call
		/// rewrites its Alignment, LineAlignment and FormatFlags before drawing, so those three
		/// settings never carry over between calls.
		/// </summary>
		private static StringFormat mStringFormat = new StringFormat();

		/// <summary>
		/// Maps a quarter-turn angle to the middle of the matching side: A0 is the top and A90 the
		/// right. Any value other than A0, A90 or A180 falls through to MiddleLeft. GetLugRect uses
		/// the same mapping.
		/// </summary>
		public static EAlign AngleToAlign(EAngles aAngle)
		{
			if (aAngle == EAngles.A0) return EAlign.TopCenter;
			else if (aAngle == EAngles.A90) return EAlign.MiddleRight;
			else if (aAngle == EAngles.A180) return EAlign.BottomCenter;
			else return EAlign.MiddleLeft;
		}

		public static RectangleF Convert(Rectangle aRectangle)
		{
			return new RectangleF(aRectangle.X, aRectangle.Y, aRectangle.Width, aRectangle.Height);
		}

		/// <summary>
		/// Averages each channel, alpha included, with integer division, so 255 and 0 give 127.
		/// </summary>
		public static Color MixColor(Color aColorA,Color aColorB)
		{
			return Color.FromArgb((aColorA.A + aColorB.A) / 2, (aColorA.R + aColorB.R) / 2, (aColorA.G + aColorB.G) / 2, (aColorA.B + aColorB.B) / 2);
		}

		/// <summary>
		/// Adds the three colour channels without alpha, giving 0 to 765. It can serve as a rough
		/// brightness measure.
		/// </summary>
		public static int RGBSum(Color aColor)
		{
			return aColor.R + aColor.G + aColor.B;
		}

		public static Color GrayToColor(byte aGray)
		{
			return Color.FromArgb(aGray, aGray, aGray);
		}

		/// <summary>
		/// Swaps the low and third bytes, keeps the middle byte and drops the top byte: 0x00112233
		/// becomes 0x00332211. This turns the R-in-low-byte layout of ColorToRGB into the
		/// R-in-third-byte layout that Color.FromArgb(int) reads.
		/// </summary>
		public static int RGBToARGB(int aColor)
		{
			return ((aColor & 0x000000FF) << 16) | (aColor & 0x0000FF00) | ((aColor & 0x00FF0000) >> 16);
		}

		/// <summary>
		/// Packs R into the low byte, G into the second and B into the third, the Win32 COLORREF
		/// order. The top byte stays zero.
		/// </summary>
		public static int ColorToRGB(Color aColor)
		{
			return aColor.R + (aColor.G << 8) + (aColor.B << 16);
		}

		/// <summary>
		/// Same layout as ColorToRGB with alpha in the top byte. Alpha above 127 makes the result
		/// negative, because the shift reaches the sign bit.
		/// </summary>
		public static int ColorToARGB(Color aColor)
		{
			return aColor.R + (aColor.G << 8) + (aColor.B << 16) + (aColor.A << 24);
		}

		public static int ColorToARGB(byte aAlpha, Color aColor)
		{
			return aColor.R + (aColor.G << 8) + (aColor.B << 16) + (aAlpha << 24);
		}



		/// <summary>
		/// Writes "#" followed by Tools.ByteToHex of R, G and B in that order; alpha is dropped.
		/// </summary>
		public static string ColorToHtml(Color aColor)
		{
			string result = "#";

			result += Tools.ByteToHex(aColor.R);
			result += Tools.ByteToHex(aColor.G);
			result += Tools.ByteToHex(aColor.B);
			return result;
		}

		/// <summary>
		/// Inverse of ColorToRGB. The swapped value has a zero alpha byte, so the outer FromArgb
		/// forces alpha to 255. For example R=0x11, G=0x22, B=0x33 packs to 0x332211, swaps to
		/// 0x112233 and comes back with R=0x11.
		/// </summary>
		public static Color RGBToColor(int aColor)
		{
			return Color.FromArgb(255, Color.FromArgb(RGBToARGB(aColor)));
		}

		/// <summary>
		/// Reflects the point across the pivot's vertical line (flag X) and/or horizontal line
		/// (flag Y) as 2*pivot - value. With pivot X 10, a point at X 12 becomes 8. Both flags give
		/// a point reflection.
		/// </summary>
		public static Point Mirror(Point aPivotPoint, EMirrors aMirrors, Point aSource)
		{
			if ((aMirrors & EMirrors.X) == EMirrors.X) aSource.X = (2 * aPivotPoint.X - aSource.X);
			if ((aMirrors & EMirrors.Y) == EMirrors.Y) aSource.Y = (2 * aPivotPoint.Y - aSource.Y);
			return aSource;
		}

		/// <summary>
		/// Reflects the rectangle's location the same way and negates the mirrored size, so the
		/// result is anchored at the mirrored corner with a negative extent. For pivot X 10, X=12
		/// and Width=4, the result is X=8 and Width=-4, covering the same span reflected.
		/// </summary>
		public static Rectangle Mirror(Point aPivotPoint, EMirrors aMirrors, Rectangle aSource)
		{
			if ((aMirrors & EMirrors.X) == EMirrors.X)
			{
				aSource.X = (2 * aPivotPoint.X - aSource.X);
				aSource.Width = -aSource.Width;
			}
			if ((aMirrors & EMirrors.Y) == EMirrors.Y)
			{
				aSource.Y = (2 * aPivotPoint.Y - aSource.Y);
				aSource.Height = -aSource.Height;
			}
			return aSource;
		}

		/// <summary>
		/// Quarter turns around the pivot, counter-clockwise on a y-down screen. With pivot (0,0),
		/// the point (2,1) becomes (1,-2) for A90, (-2,-1) for A180 and (-1,2) for A270. Any other
		/// angle, A0 included, returns the point unchanged.
		/// </summary>
		public static Point Rotate(Point aPivotPoint, EAngles aAngle, Point aSource)
		{
			if (aAngle == EAngles.A180)
			{
				aSource = new Point((-(aSource.X - aPivotPoint.X) + aPivotPoint.X), -(aSource.Y - aPivotPoint.Y) + aPivotPoint.Y);
			}
			else if (aAngle == EAngles.A90)
			{
				aSource = new Point((aSource.Y - aPivotPoint.Y) + aPivotPoint.X, (-(aSource.X - aPivotPoint.X) + aPivotPoint.Y));
			}
			else if (aAngle == EAngles.A270)
			{
				aSource = new Point(-(aSource.Y - aPivotPoint.Y) + aPivotPoint.X, ((aSource.X - aPivotPoint.X) + aPivotPoint.Y));
			}
			return aSource;
		}

		/// <summary>
		/// A180 moves the origin to the far corner and keeps positive sizes. The -1 treats Right
		/// and Bottom as inclusive pixels: with pivot (0,0), (2,3,4,5) becomes (-5,-7,4,5),
		/// covering x -5..-2. A90 and A270 rotate only the origin corner and return a negative
		/// height or width; A90 turns (2,3,4,5) into (3,-2,5,-4).
		/// </summary>
		public static Rectangle Rotate(Point aPivotPoint, EAngles aAngle, Rectangle aSource)
		{
			if (aAngle != EAngles.A0)
			{
				if (aAngle == EAngles.A180)
				{
					aSource.X = 2 * aPivotPoint.X - (aSource.X + aSource.Width - 1);
					aSource.Y = 2 * aPivotPoint.Y - (aSource.Y + aSource.Height - 1);
				}
				else if (aAngle == EAngles.A90)
				{
					aSource = new Rectangle((aSource.Y - aPivotPoint.Y) + aPivotPoint.X, (-(aSource.X - aPivotPoint.X) + aPivotPoint.Y), aSource.Height, -aSource.Width);
				}
				else if (aAngle == EAngles.A270)
				{
					aSource = new Rectangle(-(aSource.Y - aPivotPoint.Y) + aPivotPoint.X, ((aSource.X - aPivotPoint.X) + aPivotPoint.Y), -aSource.Height, aSource.Width);
				}
			}
			return aSource;
		}

		/// <summary>
		/// Both images are cast to Bitmap, so any other Image type throws InvalidCastException.
		/// Sizes are compared first, then every pixel through GetPixel with all four channels, and
		/// the first difference returns false.
		/// </summary>
		public static bool IsEqual(Image aImageA, Image aImageB)
		{
			if (aImageA.Width != aImageB.Width || aImageA.Height != aImageB.Height) { return false; }

			for (int x = 0; x < aImageA.Width; x++) 
				for (int y = 0; y < aImageA.Height; y++) 
					if (!((Bitmap)aImageA).GetPixel(x, y).Equals(((Bitmap)aImageB).GetPixel(x, y))) { return false; }

			return true;
		}

		/// <summary>
		/// Only forwards to the viewport's own Init.
		/// </summary>
		public static void InitViewPort(TViewPort aViewPort)
		{
			aViewPort.Init();
		}

		/// <summary>
		/// Maps a logical X to a screen X. MulDiv scales the offset from Location.X by
		/// HorzMul/HorzDiv, then the result is measured from Screen.Left, or back from its right
		/// edge when MirrorX is set. For example, with Location.X 100, factor 2/1, Screen.Left 10
		/// and width 500, X=150 gives 110, or 410 when mirrored.
		/// </summary>
		public static int TransferH(int aValue, TViewPort aViewPort)
		{
			int result = Kernel32.MulDiv((aValue - aViewPort.Location.X), aViewPort.HorzMul, aViewPort.HorzDiv);
			if (aViewPort.MirrorX) { result = aViewPort.Screen.Width + aViewPort.Screen.Left - result; }
			else { result = result + aViewPort.Screen.Left; }
			return result;
		}

		/// <summary>
		/// Scales a length only: no origin shift and no mirroring, so it suits widths rather than
		/// positions.
		/// </summary>
		public static int ScaleH_(int aValue, TViewPort aViewPort)
		{
			return Kernel32.MulDiv(aValue, aViewPort.HorzMul, aViewPort.HorzDiv);
		}

		/// <summary>
		/// Vertical counterpart of TransferH using Location.Y, VertMul/VertDiv and Screen.Top,
		/// measuring from the bottom edge when MirrorY is set.
		/// </summary>
		public static int TransferV(int aValue, TViewPort aViewPort)
		{
			int result = Kernel32.MulDiv((aValue - aViewPort.Location.Y), aViewPort.VertMul, aViewPort.VertDiv);
			if (aViewPort.MirrorY) { result = aViewPort.Screen.Top + aViewPort.Screen.Height - result; }
			else { result = result + aViewPort.Screen.Top; }
			return result;
		}

		/// <summary>
		/// Vertical counterpart of ScaleH_, scaling a height without shift or mirroring.
		/// </summary>
		public static int ScaleV_(int aValue, TViewPort aViewPort)
		{
			return Kernel32.MulDiv(aValue, aViewPort.VertMul, aViewPort.VertDiv);
		}

		/// <summary>
		/// The size is taken as the mapped Right and Bottom minus the mapped location, so under
		/// mirroring the width or height comes out negative. In the TransferH example, left 150
		/// maps to 410 and right 170 maps to 370, giving width -40.
		/// </summary>
		public static Rectangle PointToViewPort(Rectangle aValue, TViewPort aViewPort, int aOffsetX, int aOffsetY)
		{
			Rectangle result;
			result = new Rectangle();
			result.Location = PointToViewPort(aValue.Location, aViewPort);
			result.Width = Graphics.TransferH(aValue.Right, aViewPort) - result.Left;
			result.Height = Graphics.TransferV(aValue.Bottom, aViewPort) - result.Top;
			return result;
		}

		public static Point PointToViewPort(Point aPoint, TViewPort aViewPort)
		{
			Point result;
			result = new Point();
			result.X = TransferH(aPoint.X, aViewPort);
			result.Y = TransferV(aPoint.Y, aViewPort);
			return result;
		}

		public static Point PointToViewPort(int aX, int aY, TViewPort aViewPort)
		{
			return new Point(TransferH(aX, aViewPort), TransferV(aY, aViewPort));
		}

		/// <summary>
		/// The format flags replace any earlier flags on the shared StringFormat; they are not
		/// combined with them.
		/// </summary>
		public static void DrawString(PGB aGraphics, String aText, Font aFont, Brush aBrush, Rectangle aRectangle, StringAlignment aAlignment, StringAlignment aLineAlignment, StringFormatFlags aFormatFlags)
		{
			mStringFormat.Alignment = aAlignment;
			mStringFormat.LineAlignment = aLineAlignment;
			mStringFormat.FormatFlags = aFormatFlags;
			aGraphics.DrawString(aText, aFont, aBrush, aRectangle, mStringFormat);
		}

		/// <summary>
		/// Draws with the GDI text call at the given point, passing the rectangle as a native
		/// rectangle. tmpRect is a stack local, so its address can be taken without pinning;
		/// options 0 and a null spacing array are passed.
		/// </summary>
		public static void DrawString(IntPtr aHDC, String aText, Point aPoint, Rectangle aRectangle)
		{
			LORVEBEX.Types.Rectangle tmpRect = new Types.Rectangle();
			tmpRect.Assign(aRectangle);
			unsafe
			{
				Gdi32.ExtTextOut(aHDC, aPoint.X, aPoint.Y, 0, &tmpRect, aText, aText.Length, null);
			}
		}

		/// <summary>
		/// Maps the logical point through the viewport and passes the whole screen rectangle of the
		/// viewport.
		/// </summary>
		public static void DrawString(IntPtr aHDC, System.String aText, int aX, int aY, TViewPort aViewPort)
		{
			DrawString(aHDC, aText, Graphics.PointToViewPort(aX, aY, aViewPort), aViewPort.Screen.Rectangle);
		}

		/// <summary>
		/// Moves the current position to the start, then LineTo draws to the end. GDI leaves the
		/// end pixel undrawn and makes it the new current position.
		/// </summary>
		public static void DrawLine(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2)
		{
			Gdi32.MoveToEx(aHDC, aX1, aY1, 0);
			Gdi32.LineTo(aHDC, aX2, aY2);
		}

		/// <summary>
		/// Same as the plain overload with both endpoints shifted by the offsets.
		/// </summary>
		public static void DrawLine(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2, int aOffsetX, int aOffsetY)
		{
			Gdi32.MoveToEx(aHDC, aOffsetX + aX1, aOffsetY + aY1, 0);
			Gdi32.LineTo(aHDC, aOffsetX + aX2, aOffsetY + aY2);
		}

		public static void DrawLine(IntPtr aHDC, Point aSP, Point aEP, int aOffsetX, int aOffsetY)
		{
			Gdi32.MoveToEx(aHDC, aOffsetX + aSP.X, aOffsetY + aSP.Y, 0);
			Gdi32.LineTo(aHDC, aOffsetX + aEP.X, aOffsetY + aEP.Y);
		}

		/// <summary>
		/// Both endpoints pass through the viewport mapping; the zero offsets leave the mapped
		/// points as they are.
		/// </summary>
		public static void DrawLine(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2, TViewPort aViewPort)
		{
			Graphics.DrawLine(aHDC, PointToViewPort(aX1, aY1, aViewPort), PointToViewPort(aX2, aY2, aViewPort), 0, 0);
		}

		public static void DrawLine(IntPtr aHDC, Point aSP, Point aEP, TViewPort aViewPort)
		{
			Graphics.DrawLine(aHDC, PointToViewPort(aSP, aViewPort), PointToViewPort(aEP, aViewPort), 0, 0);
		}

		/// <summary>
		/// Sets the current position only. A following LineTo, or a Gdi32 call that uses the
		/// current position, starts from here.
		/// </summary>
		public static void DrawMoveTo(IntPtr aHDC, int aX, int aY)
		{
			Gdi32.MoveToEx(aHDC, aX, aY, 0);
		}

		public static void DrawMoveTo(IntPtr aHDC, int aX, int aY, int aOffsetX, int aOffsetY)
		{
			Gdi32.MoveToEx(aHDC, aX + aOffsetX, aY + aOffsetY, 0);
		}

		public static void DrawMoveTo(IntPtr aHDC, Point aPoint, int aOffsetX, int aOffsetY)
		{
			Gdi32.MoveToEx(aHDC, aPoint.X + aOffsetX, aPoint.Y + aOffsetY, 0);
		}

		/// <summary>
		/// Maps the logical point through the viewport before moving.
		/// </summary>
		public static void DrawMoveTo(IntPtr aHDC, int aX, int aY, TViewPort aViewPort)
		{
			Graphics.DrawMoveTo(aHDC, Graphics.PointToViewPort(aX, aY, aViewPort), 0, 0);
		}

		public static void DrawMoveTo(IntPtr aHDC, Point aPoint, TViewPort aViewPort)
		{
			Graphics.DrawMoveTo(aHDC, Graphics.PointToViewPort(aPoint, aViewPort), 0, 0);
		}

		/// <summary>
		/// GDI's Rectangle stops one pixel short of the right and bottom coordinates and fills with
		/// the selected brush.
		/// </summary>
		public static void DrawRectangle(IntPtr aHDC, Rectangle aRectangle)
		{
			Gdi32.Rectangle(aHDC, aRectangle.Left, aRectangle.Top, aRectangle.Right, aRectangle.Bottom);
		}

		/// <summary>
		/// Adding 1 to Right and Bottom makes those edges inclusive. A Rectangle of (0,0,10,10)
		/// paints pixels 0 to 10 rather than 0 to 9.
		/// </summary>
		public static void DrawRectangleFx(IntPtr aHDC, Rectangle aRectangle)
		{
			Gdi32.Rectangle(aHDC, aRectangle.Left, aRectangle.Top, aRectangle.Right + 1, aRectangle.Bottom + 1);
		}

		/// <summary>
		/// The two points are passed as given; they are not sorted, so the GDI call receives them
		/// in the caller's order.
		/// </summary>
		public static void DrawRectangle(IntPtr aHDC, Point aSP, Point aEP)
		{
			Gdi32.Rectangle(aHDC, aSP.X, aSP.Y, aEP.X, aEP.Y);
		}

		public static void DrawRectangleFx(IntPtr aHDC, Point aSP, Point aEP)
		{
			Gdi32.Rectangle(aHDC, aSP.X, aSP.Y, aEP.X + 1, aEP.Y + 1);
		}

		/// <summary>
		/// Maps both corners through the viewport first. Under mirroring the mapped corners can
		/// swap sides.
		/// </summary>
		public static void DrawRectangle(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2, TViewPort aViewPort)
		{
			Graphics.DrawRectangle(aHDC, PointToViewPort(aX1, aY1, aViewPort), PointToViewPort(aX2, aY2, aViewPort));
		}

		public static void DrawRectangleFx(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2, TViewPort aViewPort)
		{
			Graphics.DrawRectangleFx(aHDC, PointToViewPort(aX1, aY1, aViewPort), PointToViewPort(aX2, aY2, aViewPort));
		}

		public static void DrawRectangle(IntPtr aHDC, Point aSP, Point aEP, TViewPort aViewPort)
		{
			Graphics.DrawRectangle(aHDC, PointToViewPort(aSP, aViewPort), PointToViewPort(aEP, aViewPort));
		}

		/// <summary>
		/// Draws the outline with four lines that return to the start point. The last LineTo ends
		/// where the first began, so the corner skipped by LineTo is still covered. The current
		/// position is left at the start point.
		/// </summary>
		public static void DrawFrameRect(IntPtr aHDC, Point aSP, Point aEP)
		{
			Gdi32.MoveToEx(aHDC, aSP.X, aSP.Y, 0);
			Gdi32.LineTo(aHDC, aEP.X, aSP.Y);
			Gdi32.LineTo(aHDC, aEP.X, aEP.Y);
			Gdi32.LineTo(aHDC, aSP.X, aEP.Y);
			Gdi32.LineTo(aHDC, aSP.X, aSP.Y);
		}

		public static void DrawFrameRect(IntPtr aHDC, int aX1, int aY1, int aX2, int aY2, TViewPort aViewPort)
		{
			Graphics.DrawFrameRect(aHDC, Graphics.PointToViewPort(aX1, aY1, aViewPort), Graphics.PointToViewPort(aX2, aY2, aViewPort));
		}

		public static void DrawFrameRect(IntPtr aHDC, Point aSP, Point aEP, TViewPort aViewPort)
		{
			Graphics.DrawFrameRect(aHDC, PointToViewPort(aSP, aViewPort), PointToViewPort(aEP, aViewPort));
		}

		/// <summary>
		/// Rectangle is a value type, so the argument copy is inflated and returned and the
		/// caller's value is left unchanged.
		/// </summary>
		public static Rectangle Inflate(Rectangle aRectangle, int aDX, int aDY)
		{
			aRectangle.Inflate(aDX, aDY);
			return aRectangle;
		}

		/// <summary>
		/// Outlines the rectangle with the given brush handle through User32 and returns its
		/// result. The stack-local native rectangle needs no pinning.
		/// </summary>
		public static int FrameRect(IntPtr aHDC, Rectangle aRectangle, IntPtr aHBRUSH)
		{
			LORVEBEX.Types.Rectangle tmpRect = new Types.Rectangle();
			tmpRect.Assign(aRectangle);
			unsafe
			{
				return User32.FrameRect(aHDC, &tmpRect, aHBRUSH);
			}
		}

		/// <summary>
		/// Returns a new GDI region handle. The caller owns it and must free it with DeleteObject.
		/// </summary>
		public static IntPtr CreateRectRgnIndirect(Rectangle aRectangle)
		{
			LORVEBEX.Types.Rectangle tmpRect = new Types.Rectangle();
			tmpRect.Assign(aRectangle);
			unsafe
			{
				return Gdi32.CreateRectRgnIndirect(&tmpRect);
			}
		}

		/// <summary>
		/// The first ExtractIconEx call with index -1 returns the number of icons in the file. Each
		/// icon is then extracted one at a time. For each index, the handles are reset to zero, so
		/// a failed extraction leaves them zero and is skipped.
		/// </summary>
		public static void LoadIcons(String aFileName, IntPtr aSmallIconListHandle, IntPtr aLargeIconListHandle)
		{
			int lIconCount, i;
			unsafe
			{
				IntPtr lHSmallIcon = IntPtr.Zero;
				IntPtr lHLargeIcon = IntPtr.Zero;
				lIconCount = Shell32.ExtractIconEx(aFileName, -1, &lHLargeIcon, &lHSmallIcon, 1);
				for (i = 0; i < lIconCount; i++)
				{
					lHSmallIcon = IntPtr.Zero;
					lHLargeIcon = IntPtr.Zero;
					Shell32.ExtractIconEx(aFileName, i, &lHLargeIcon, &lHSmallIcon, 1);
					// ImageList_ReplaceIcon with index -1 appends a copy of the icon. A null list
					// handle or an icon that failed to extract is skipped. The extracted icons are
					// destroyed after.
					if (aLargeIconListHandle != IntPtr.Zero && lHLargeIcon != IntPtr.Zero) { ComCtl32.ImageList_ReplaceIcon(aLargeIconListHandle, -1, lHLargeIcon); }
					if (aSmallIconListHandle != IntPtr.Zero && lHSmallIcon != IntPtr.Zero) { ComCtl32.ImageList_ReplaceIcon(aSmallIconListHandle, -1, lHSmallIcon); }
					if (lHLargeIcon != IntPtr.Zero) { User32.DestroyIcon(lHLargeIcon); }
					if (lHSmallIcon != IntPtr.Zero) { User32.DestroyIcon(lHSmallIcon); }
				}
			}
		}

		/// <summary>
		/// ExtractIconEx needs a file name, so the stream is copied to a temporary file, loaded and
		/// then deleted. The using block closes the file before LoadIcons opens it.
		/// </summary>
		public static void LoadIcons(Stream aStream, IntPtr aIconListHandle, IntPtr aLargeIconListHandle)
		{
			string lFileName = System.IO.Path.GetTempFileName();
			FileStream lDestinationStream;
			using (lDestinationStream = new FileStream(lFileName, FileMode.Create, System.IO.FileAccess.Write, FileShare.Read))
			{
				Files.StreamToStream(aStream, lDestinationStream);
				lDestinationStream.Flush();
			}
			LoadIcons(lFileName, aIconListHandle, aLargeIconListHandle);
			File.Delete(lFileName);
		}

		/// <summary>
		/// Linear step from aAColor toward aBColor: A + (B - A) * index / count, with the index
		/// bounded to 0..count-1 and the result to 0..255. For A=0, B=200 and count 4, index 3
		/// gives 150, so the last step stops one step short of B.
		/// </summary>
		public static byte GetGradient(byte aAColor, byte aBColor, int aIndex, int aCount)
		{
			return (byte)Tools.GetInbound(aAColor + Kernel32.MulDiv(aBColor - aAColor, Tools.GetInbound(aIndex, 0, aCount - 1), aCount), 0, 255);
		}

		/// <summary>
		/// Applies the byte gradient to R, G and B separately; the result is opaque because alpha
		/// is not passed.
		/// </summary>
		public static Color GetGradient(Color aAColor, Color aBColor, int aIndex, int aCount)
		{
			return Color.FromArgb(GetGradient(aAColor.R, aBColor.R, aIndex, aCount), GetGradient(aAColor.G, aBColor.G, aIndex, aCount), GetGradient(aAColor.B, aBColor.B, aIndex, aCount));
		}

		/// <summary>
		/// Copies the given area of the Graphics' device context into a new bitmap. While the HDC
		/// is held, the Graphics must not be used. ReleaseHdc is therefore the last call, after the
		/// memory DC and the GDI bitmap are freed.
		/// </summary>
		public static Bitmap CreateBitmapFromGraphics(PGB aGraphics, Rectangle aRectangle)
		{
			IntPtr hdcDestination = aGraphics.GetHdc();
			IntPtr hdcMemory = Gdi32.CreateCompatibleDC(hdcDestination);
			IntPtr lHBitmap = Gdi32.CreateCompatibleBitmap(hdcDestination, aRectangle.Width, aRectangle.Height);
			IntPtr lPrevBitmap = Gdi32.SelectObject(hdcMemory, lHBitmap);
			Gdi32.BitBlt(hdcMemory, 0, 0, aRectangle.Width, aRectangle.Height, hdcDestination, aRectangle.X, aRectangle.Y, 0x00CC0020);
			// The earlier bitmap is selected back in first. FromHbitmap produces a GDI+ copy, so
			// the GDI bitmap and the DC can be deleted right after.
			Gdi32.SelectObject(hdcMemory, lPrevBitmap);
			Bitmap result = Image.FromHbitmap(lHBitmap);
			Gdi32.DeleteDC(hdcMemory);
			Gdi32.DeleteObject(lHBitmap);
			aGraphics.ReleaseHdc(hdcDestination);
			return result;
		}

		/// <summary>
		/// Captures the desktop window's DC at the size of the primary screen. If the compatible
		/// bitmap cannot be created, the DCs are released and null is returned, so callers must
		/// check for null.
		/// </summary>
		public static Bitmap CreateBitmapFromDesktop()
		{
			Size lSize = new Size(0, 0);
			IntPtr lHDC, lHDCTarget;
			IntPtr lHBmp, lPrevBmp;
			lHDC = User32.GetDC(User32.GetDesktopWindow());
			lHDCTarget = Gdi32.CreateCompatibleDC(lHDC);
			// SM_CXSCREEN and SM_CYSCREEN are the primary screen's width and height, so only the
			// primary screen is captured.
			lSize.Width = User32.GetSystemMetrics(User32.SM_CXSCREEN);
			lSize.Height = User32.GetSystemMetrics(User32.SM_CYSCREEN);
			lHBmp = Gdi32.CreateCompatibleBitmap(lHDC, lSize.Width, lSize.Height);
			if (lHBmp != IntPtr.Zero)
			{
				lPrevBmp = Gdi32.SelectObject(lHDCTarget, lHBmp);
				Gdi32.BitBlt(lHDCTarget, 0, 0, lSize.Width, lSize.Height, lHDC, 0, 0, 0x00CC0020);
				Gdi32.SelectObject(lHDCTarget, lPrevBmp);
				Gdi32.DeleteDC(lHDCTarget);
				User32.ReleaseDC(User32.GetDesktopWindow(), lHDC);
				// FromHbitmap makes a copy, so the GDI bitmap is deleted after it.
				Bitmap lResult = Image.FromHbitmap(lHBmp);
				Gdi32.DeleteObject(lHBmp);
				return lResult;
			}
			else { Gdi32.DeleteDC(lHDCTarget); User32.ReleaseDC(User32.GetDesktopWindow(), lHDC); return null; }
		}

		/// <summary>
		/// Silently does nothing for a null Graphics or list or an index outside 0..Count-1.
		/// </summary>
		public static void Draw(PGB aGraphics, ImageList aImageList, int aX, int aY, int aImageIndex)
		{
			if (aGraphics == null || aImageList == null) { return; }
			if (Tools.Between(aImageIndex, 0, aImageList.Images.Count - 1)) { aImageList.Draw(aGraphics, aX, aY, aImageIndex); }
		}

		/// <summary>
		/// Creates and disposes a Graphics for the window on each call, so the measurement uses
		/// that window's device settings.
		/// </summary>
		public static SizeF MeasureString(IntPtr aHandle, Font aFont, string aString)
		{
			SizeF lResult;
			using (PGB lPGB = PGB.FromHwnd(aHandle)) { lResult = lPGB.MeasureString(aString, aFont); }
			return lResult;
		}

		public static Point Offset(Point aPoint, int aDX, int aDY)
		{
			return new Point(aPoint.X + aDX, aPoint.Y + aDY);
		}

		/// <summary>
		/// The Replace* helpers copy a Size, Point or Rectangle with one member replaced and leave
		/// the other members as they were.
		/// </summary>
		public static Size ReplaceWidth(Size aSize, int aValue)
		{
			return new Size(aValue, aSize.Height);
		}

		public static Size ReplaceHeight(Size aSize, int aValue)
		{
			return new Size(aSize.Width, aValue);
		}

		public static Point ReplaceLeft(Point aPoint, int aValue)
		{
			return new Point(aValue, aPoint.Y);
		}

		public static Point ReplaceTop(Point aPoint, int aValue)
		{
			return new Point(aPoint.X, aValue);
		}

		public static Rectangle ReplaceLeft(Rectangle aRectangle, int aValue)
		{
			return new Rectangle(aValue, aRectangle.Y, aRectangle.Width, aRectangle.Height);
		}

		public static Rectangle ReplaceTop(Rectangle aRectangle, int aValue)
		{
			return new Rectangle(aRectangle.X, aValue, aRectangle.Width, aRectangle.Height);
		}

		public static Rectangle ReplaceWidth(Rectangle aRectangle, int aValue)
		{
			return new Rectangle(aRectangle.X, aRectangle.Y, aValue, aRectangle.Height);
		}

		public static Rectangle ReplaceHeight(Rectangle aRectangle, int aValue)
		{
			return new Rectangle(aRectangle.X, aRectangle.Y, aRectangle.Width, aValue);
		}

		/// <summary>
		/// The buffer takes its resolution from the given Graphics; width and height come from the
		/// rectangle, while its location is ignored.
		/// </summary>
		public static Bitmap CreatePaintBuffer(System.Drawing.Rectangle aRectangle, System.Drawing.Graphics aGraphics)
		{
			return new Bitmap(aRectangle.Width, aRectangle.Height, aGraphics);
		}

		/// <summary>
		/// Always 32bpp ARGB, so the buffer supports per-pixel alpha.
		/// </summary>
		public static Bitmap CreatePaintBuffer32bpp(System.Drawing.Rectangle aRectangle, System.Drawing.Graphics aGraphics)
		{
			return new Bitmap(aRectangle.Width, aRectangle.Height, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// The caller owns the returned Graphics and must dispose it before the bitmap.
		/// </summary>
		public static System.Drawing.Graphics CreateBufferedGraphics(System.Drawing.Bitmap aBitmap)
		{
			return System.Drawing.Graphics.FromImage(aBitmap);
		}

		/// <summary>
		/// Draws the buffer at 0,0 without scaling, so the buffer must have been made for the
		/// target's own coordinate origin.
		/// </summary>
		public static void FlushPaintBuffer(System.Drawing.Graphics aGraphics, Bitmap aBitmap)
		{
			aGraphics.DrawImageUnscaled(aBitmap, 0, 0);
		}

		/// <summary>
		/// The Get*LugRect helpers place a lug box inside the client rectangle at one corner or
		/// side centre. Corner lugs are lug-2 on each side, and centre lugs are lug-1 along the
		/// centred axis. With lug 8 and a client rectangle (0,0,100,50), this lug is (0,0,6,6).
		/// DrawRectangle adds one pixel, so it covers 7 pixels.
		/// </summary>
		public static Rectangle GetTopLeftLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left, aClientRectangle.Top, aLugSize - 2, aLugSize - 2);
		}

		/// <summary>
		/// Centred horizontally by half the spare width: with width 100 and lug 8, X = 0 + 92/2 =
		/// 46, giving (46,0,7,6).
		/// </summary>
		public static Rectangle GetTopCenterLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left + Tools.Div(aClientRectangle.Width - aLugSize, 2), aClientRectangle.Top, aLugSize - 1, aLugSize - 2);
		}

		/// <summary>
		/// Right - lug + 1 puts the drawn box flush with the right edge: for Right 100 and lug 8, X
		/// is 93 and the box covers x 93 to 99.
		/// </summary>
		public static Rectangle GetTopRightLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Right - aLugSize + 1, aClientRectangle.Top, aLugSize - 2, aLugSize - 2);
		}

		public static Rectangle GetMiddleLeftLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left, aClientRectangle.Top + Tools.Div(aClientRectangle.Height - aLugSize, 2), aLugSize - 2, aLugSize - 1);
		}

		public static Rectangle GetMiddleCenterLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left + Tools.Div(aClientRectangle.Width - aLugSize, 2), aClientRectangle.Top + Tools.Div(aClientRectangle.Height - aLugSize, 2), aLugSize - 1, aLugSize - 1);
		}

		public static Rectangle GetMiddleRightLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Right - aLugSize + 1, aClientRectangle.Top + Tools.Div(aClientRectangle.Height - aLugSize, 2), aLugSize - 2, aLugSize - 1);
		}

		public static Rectangle GetBottomLeftLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left, aClientRectangle.Bottom - aLugSize + 1, aLugSize - 2, aLugSize - 2);
		}

		public static Rectangle GetBottomCenterLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Left + Tools.Div(aClientRectangle.Width - aLugSize, 2), aClientRectangle.Bottom - aLugSize + 1, aLugSize - 1, aLugSize - 2);
		}

		public static Rectangle GetBottomRightLugRect(Rectangle aClientRectangle, int aLugSize)
		{
			return new Rectangle(aClientRectangle.Right - aLugSize + 1, aClientRectangle.Bottom - aLugSize + 1, aLugSize - 2, aLugSize - 2);
		}

		/// <summary>
		/// Picks the side-centre lug for the angle with the same mapping as AngleToAlign: A0 top,
		/// A90 right, A180 bottom, anything else left.
		/// </summary>
		public static Rectangle GetLugRect(Rectangle aClientRectangle, int aLugSize, EAngles aAngle)
		{
			if (aAngle == EAngles.A0) { return Graphics.GetTopCenterLugRect(aClientRectangle, aLugSize); }
			else if (aAngle == EAngles.A90) { return Graphics.GetMiddleRightLugRect(aClientRectangle, aLugSize); }
			else if (aAngle == EAngles.A180) { return Graphics.GetBottomCenterLugRect(aClientRectangle, aLugSize); }
			else return Graphics.GetMiddleLeftLugRect(aClientRectangle, aLugSize);
		}

		/// <summary>
		/// Width of the selection band and the lug size used by DrawSelection.
		/// </summary>
		public static int GetSelectionWidth()
		{
			return 8;
		}

		/// <summary>
		/// Builds a 5x5 tile with exactly one pixel in each row and each column. When tiled, this
		/// gives a staggered, scattered hatch. The brush copies the bitmap, so the bitmap is
		/// disposed here.
		/// </summary>
		public static Brush GetSelectionBrush(Color aForeColor)
		{
			using (Bitmap lImage = new Bitmap(5, 5, PixelFormat.Format32bppArgb))
			{
				lImage.MakeTransparent(Color.Transparent);
				using (PGB lGraphics = PGB.FromImage(lImage))
				{
					lGraphics.DrawRectangle(System.Drawing.Pens.Transparent, new Rectangle(0, 0, lImage.Width, lImage.Height));
				}
				lImage.SetPixel(0, 0, aForeColor);
				lImage.SetPixel(1, 2, aForeColor);
				lImage.SetPixel(2, 4, aForeColor);
				lImage.SetPixel(3, 1, aForeColor);
				lImage.SetPixel(4, 3, aForeColor);
				return new TextureBrush(lImage);
			}
		}

		/// <summary>
		/// The rectangle is first grown by the selection width. The hatch fills the band between
		/// that outer rectangle and one shrunk by width-1. With width 8, the band covers from 1 to
		/// 8 pixels outside the original rectangle.
		/// </summary>
		public static void DrawSelection(PGB aGraphics, Rectangle aRectangle, Pen aLugPen, Brush aSelectionBrush, BoundsSpecified aCanSize)
		{
			int lSelectionWidth = GetSelectionWidth();
			aRectangle.Inflate(lSelectionWidth, lSelectionWidth);
			Rectangle lRectangle;
			using (Region lRegion = new Region(aRectangle))
			{
				lRectangle = aRectangle;
				lRectangle.Inflate(-lSelectionWidth + 1, -lSelectionWidth + 1);
				// If the inner rectangle is empty, nothing is excluded and the whole outer
				// rectangle is filled.
				if (lRectangle.Width > 0 && lRectangle.Height > 0) { lRegion.Exclude(lRectangle); }
				aGraphics.FillRegion(aSelectionBrush, lRegion);
			}
			// BoundsSpecified flags are X=1, Y=2, Width=4 and Height=8. A lug is drawn only when
			// every edge it would move is allowed: the top-left lug needs X and Y (3), the
			// bottom-right needs Width and Height (12), and the side-centre lugs need one flag
			// each.
			if ((3 & (int)aCanSize) == 3) { aGraphics.DrawRectangle(aLugPen, Graphics.GetTopLeftLugRect(aRectangle, lSelectionWidth)); }
			if ((2 & (int)aCanSize) == 2) { aGraphics.DrawRectangle(aLugPen, Graphics.GetTopCenterLugRect(aRectangle, lSelectionWidth)); }
			if ((6 & (int)aCanSize) == 6) { aGraphics.DrawRectangle(aLugPen, Graphics.GetTopRightLugRect(aRectangle, lSelectionWidth)); }
			if ((1 & (int)aCanSize) == 1) { aGraphics.DrawRectangle(aLugPen, Graphics.GetMiddleLeftLugRect(aRectangle, lSelectionWidth)); }
			if ((4 & (int)aCanSize) == 4) { aGraphics.DrawRectangle(aLugPen, Graphics.GetMiddleRightLugRect(aRectangle, lSelectionWidth)); }
			if ((12 & (int)aCanSize) == 12) { aGraphics.DrawRectangle(aLugPen, Graphics.GetBottomRightLugRect(aRectangle, lSelectionWidth)); }
			if ((8 & (int)aCanSize) == 8) { aGraphics.DrawRectangle(aLugPen, Graphics.GetBottomCenterLugRect(aRectangle, lSelectionWidth)); }
			if ((9 & (int)aCanSize) == 9) { aGraphics.DrawRectangle(aLugPen, Graphics.GetBottomLeftLugRect(aRectangle, lSelectionWidth)); }
		}

		/// <summary>
		/// Asks the control to paint itself through IPainted onto a Graphics created for the
		/// control, then copies the client area back from that Graphics into a bitmap. A control
		/// that does not implement IPainted throws ArgumentException.
		/// </summary>
		public static Bitmap CaptureImage(Control aControl)
		{
			if (!(aControl is IPainted)) { throw new ArgumentException(@"System.ArgumentException in LORVEBEX.Graphics.CaptureImage: aControl must implement LORVEBEX.IPainted interface."); }
			using (PGB lControlGraphics = aControl.CreateGraphics())
			{
				System.Windows.Forms.PaintEventArgs lPaintArgs = new System.Windows.Forms.PaintEventArgs(lControlGraphics, aControl.ClientRectangle);
				(aControl as IPainted).Paint(aControl, lPaintArgs);
				return Graphics.CreateBitmapFromGraphics(lPaintArgs.Graphics, aControl.ClientRectangle);
			}
		}

		/// <summary>
		/// Square of side 2*space centred on the point: (10,10) with space 3 gives (7,7,6,6).
		/// </summary>
		public static Rectangle GetRectangle(Point aPoint, int aSpace)
		{
			return new Rectangle(aPoint.X - aSpace, aPoint.Y - aSpace, aSpace * 2, aSpace * 2);
		}

		/// <summary>
		/// The X and Y spans are built as Sections, sorted so the points may come in either order,
		/// and inflated by aSpace only when it is non-zero.
		/// </summary>
		public static Rectangle GetRectangle(Point aSP, Point aEP, int aSpace)
		{
			Section lSectionX = new Section(aSP.X, aEP.X);
			lSectionX.Sort();
			Section lSectionY = new Section(aSP.Y, aEP.Y);
			lSectionY.Sort();
			if (aSpace != 0)
			{
				lSectionX.Inflate(aSpace);
				lSectionY.Inflate(aSpace);
			}
			return new Rectangle(lSectionX.SP, lSectionY.SP, lSectionX.Size, lSectionY.Size);
		}

		/// <summary>
		/// Hit test for an axis-aligned segment. The point counts when it shares the X of a
		/// vertical segment, or the Y of a horizontal one, and lies within the segment's span in
		/// either direction. Any other case, diagonal segments included, returns false.
		/// </summary>
		public static bool Contans(Point aPoint, Point aSP, Point aEP)
		{
			if (Tools.Equals(aSP.X, aEP.X, aPoint.X))
			{
				if (aSP.Y >= aEP.Y) { return Tools.Between(aPoint.Y, aEP.Y, aSP.Y); }
				else { return Tools.Between(aPoint.Y, aSP.Y, aEP.Y); }
			}
			else if (Tools.Equals(aSP.Y, aEP.Y, aPoint.Y))
			{
				if (aSP.X >= aEP.X) { return Tools.Between(aPoint.X, aEP.X, aSP.X); }
				else { return Tools.Between(aPoint.X, aSP.X, aEP.X); }
			}
			else { return false; }
		}

		/// <summary>
		/// A space of zero uses the exact segment test; otherwise the point only needs to fall in
		/// the segment's bounding rectangle grown by aSpace.
		/// </summary>
		public static bool Contans(Point aPoint, Point aSP, Point aEP, int aSpace)
		{
			if (aSpace == 0) { return Contans(aPoint, aSP, aEP); }
			else { return Graphics.GetRectangle(aSP, aEP, aSpace).Contains(aPoint); }
		}

		/// <summary>
		/// Only the two endpoints are tested, so a segment that crosses the rectangle with both
		/// ends outside returns false.
		/// </summary>
		public static bool IntersectsWith(Rectangle aRectangle, Point aSP, Point aEP)
		{
			return aRectangle.Contains(aSP) || aRectangle.Contains(aEP);
		}

		/// <summary>
		/// Router in a fixed frame where the route leaves aLeavePoint along +X (A90). It returns
		/// the leave point, the bend points and the entry point, and only entry angles A270, A90
		/// and A0 are handled. Each branch sizes the array and fills the bends; the two ends are
		/// set at the bottom.
		/// </summary>
		private static Point[] GetRoutePoints(int aSpace, Rectangle aLeaveRectangle, Point aLeavePoint, Rectangle aEntryRectangle, Point aEntryPoint, EAngles aEntryAngle)
		{
			int X, X1, Y;
			Point[] Result;
			// Entry from the left. X and Y are the midpoints between the two ends, used by the
			// straight and detour cases.
			if (aEntryAngle == EAngles.A270)
			{
				X = aLeavePoint.X + Tools.Div(aEntryPoint.X - aLeavePoint.X, 2);
				Y = aLeavePoint.Y + Tools.Div(aEntryPoint.Y - aLeavePoint.Y, 2);
				// The ends are more than two spaces apart horizontally. The result is a straight
				// line when the Ys match, else an S-bend at mid X: leave (0,0) and entry (100,40)
				// with space 10 give (0,0),(50,0),(50,40),(100,40).
				if (aLeavePoint.X + aSpace < aEntryPoint.X - aSpace)
				{
					if (aLeavePoint.Y == aEntryPoint.Y)
					{
						Result = new Point[2];
					}
					else
					{
						Result = new Point[4];
						Result[1] = new Point(X, aLeavePoint.Y);
						Result[2] = new Point(X, aEntryPoint.Y);
					}
				}
				else if (Tools.IsIntersected(new Section(aLeaveRectangle.Y, aLeaveRectangle.Bottom), new Section(aEntryRectangle.Y, aEntryRectangle.Bottom)))
				{
					// The two rectangles overlap vertically, so the route goes round them. It runs
					// right of both rectangles, along the leave rectangle's top or bottom edge,
					// then to the left of both before entering.
					Result = new Point[6];
					X = Tools.Max(aLeavePoint.X + aSpace, aLeaveRectangle.Right, aEntryRectangle.Right);
					X1 = Tools.Min(aEntryPoint.X - aSpace, aLeaveRectangle.Left, aEntryRectangle.Left);
					Result[1] = new Point(X, aLeavePoint.Y);
					// The top edge is used when the leave rectangle starts no lower than the entry
					// rectangle; otherwise the bottom edge is used.
					if (aLeaveRectangle.Top <= aEntryRectangle.Top)
					{
						Result[2] = new Point(X, aLeaveRectangle.Top);
						Result[3] = new Point(X1, aLeaveRectangle.Top);
					}
					else
					{
						Result[2] = new Point(X, aLeaveRectangle.Bottom);
						Result[3] = new Point(X1, aLeaveRectangle.Bottom);
					}
					Result[4] = new Point(X1, aEntryPoint.Y);
				}
				else
				{
					// No vertical overlap: the route steps out by aSpace on each side and crosses
					// at the midpoint Y between the two ends.
					X = aLeavePoint.X + aSpace;
					X1 = aEntryPoint.X - aSpace;
					Result = new Point[6];
					Result[1] = new Point(X, aLeavePoint.Y);
					Result[2] = new Point(X, Y);
					Result[3] = new Point(X1, Y);
					Result[4] = new Point(X1, aEntryPoint.Y);
				}
			}
			else if (aEntryAngle == EAngles.A90)
			{
				// Entry from the right needs no bends in this frame and is drawn as one straight
				// segment.
				Result = new Point[2];
			}
			else if (aEntryAngle == EAngles.A0)
			{
				// Entry from smaller Y (A0). This branch applies when the leave point is at least
				// aSpace above the entry point.
				if (aLeavePoint.Y <= aEntryPoint.Y - aSpace)
				{
					// The entry lies far enough to the right that a single corner at (entry.X,
					// leave.Y) suffices, giving three points.
					if (aLeavePoint.X + aSpace < aEntryPoint.X)
					{
						Result = new Point[3];
						Result[1] = new Point(aEntryPoint.X, aLeavePoint.Y);
					}
					else
					{
						// Gap between the bottom of the leave rectangle and the top of the entry
						// rectangle, using the absolute height because rotated or mirrored
						// rectangles can carry negative sizes.
						Y = aEntryRectangle.Y - (aLeaveRectangle.Y + System.Math.Abs(aLeaveRectangle.Height));
						if (Y >= 0)
						{
							X = aLeavePoint.X + aSpace;
							// The route crosses halfway down that gap: with the leave rectangle at
							// Y 0, height 20 and the entry rectangle at Y 60, the gap is 40 and
							// the crossing is at Y 40.
							Y = aEntryRectangle.Y - Y / 2;
							Result = new Point[5];
							Result[1] = new Point(X, aLeavePoint.Y);
							Result[2] = new Point(X, Y);
							Result[3] = new Point(aEntryPoint.X, Y);
						}
						else
						{
							// The rectangles overlap vertically, so the crossing runs along the
							// leave rectangle's top edge.
							X = aLeavePoint.X + aSpace;
							Y = aLeaveRectangle.Y;
							Result = new Point[5];
							Result[1] = new Point(X, aLeavePoint.Y);
							Result[2] = new Point(X, Y);
							Result[3] = new Point(aEntryPoint.X, Y);
						}
					}
				}
				else
				{
					// The leave point is below or level with the approach height. The route climbs
					// to aSpace above the entry point and drops straight in.
					if (aLeavePoint.X + aSpace < aEntryRectangle.X)
					{
						// X is halfway between the stepped-out leave point and the entry
						// rectangle's left edge: 30 and 70 give 70 - 40/2 = 50.
						X = aEntryRectangle.X - (aEntryRectangle.X - (aLeavePoint.X + aSpace)) / 2;
						Result = new Point[5];
						Result[1] = new Point(X, aLeavePoint.Y);
						Result[2] = new Point(X, aEntryPoint.Y - aSpace);
						Result[3] = new Point(aEntryPoint.X, aEntryPoint.Y - aSpace);
					}
					else
					{
						// The path would hit the entry rectangle, so it passes to the right of it
						// and over the higher of the two rectangles' tops.
						X = System.Math.Max(aLeavePoint.X + aSpace, aEntryRectangle.X + System.Math.Abs(aEntryRectangle.Width));
						Y = System.Math.Min(aLeaveRectangle.Y, aEntryRectangle.Y);
						Result = new Point[5];
						Result[1] = new Point(X, aLeavePoint.Y);
						Result[2] = new Point(X, Y);
						Result[3] = new Point(aEntryPoint.X, Y);
					}
				}
			}
			else { throw new InvalidOperationException(@"InvalidOperationException: LORVEBEX.Graphics.GetRoutePoints"); }
			// Every branch leaves the first and last slots for these two points, so even the
			// two-point arrays come out complete.
			Result[0] = aLeavePoint;
			Result[Result.Length - 1] = aEntryPoint;
			return Result;
		}


		/// <summary>
		/// Public router for any pair of quarter-turn leave and entry angles. The frame is rotated
		/// around the leave point so the route leaves at A90. An A180 entry is mirrored into A0,
		/// the private router runs, and the points are mapped back. Rotating or mirroring around
		/// the leave point keeps that point fixed, so it is passed unchanged.
		/// </summary>
		public static Point[] GetRoutePoints(int aSpace, Rectangle aLeaveRectangle, Point aLeavePoint, EAngles aLeaveAngle, Rectangle aEntryRectangle, Point aEntryPoint, EAngles aEntryAngle)
		{
			// This pair already matches the private router's frame and is passed straight through.
			if (aLeaveAngle == EAngles.A90 && aEntryAngle == EAngles.A270) { return GetRoutePoints(aSpace, aLeaveRectangle, aLeavePoint, aEntryRectangle, aEntryPoint, aEntryAngle); }
			int i;
			bool lMirror = false;
			// The leave angle is turned into the clockwise turn that brings the leave side into the
			// position the private router expects. Adding 3240 * 4 * 100 keeps that value inside
			// the enum's range when the subtraction goes below zero.
			EAngles lAngle = (EAngles)((int)EAngles.A90 - (int)aLeaveAngle);
			if ((int)lAngle < 0) { lAngle = (EAngles)(3240 * 4 * 100 + (int)lAngle); }
			// The entry angle is turned by the same amount, then wrapped back into the range from
			// 0 to A270, so both ends stay in one frame.
			aEntryAngle = (EAngles)((int)aEntryAngle + (int)lAngle);
			if ((int)aEntryAngle < 0) { aEntryAngle = (EAngles)(3240 * 4 * 100 + (int)aEntryAngle); }
			else if ((int)aEntryAngle > (int)EAngles.A270) { aEntryAngle = (EAngles)((int)aEntryAngle - 3240 * 4 * 100); }
			// The private router has no case for an entry at A180. Such a route is mirrored on Y
			// around the leave point, so it becomes an A0 entry, and is mirrored back afterwards.
			if (aEntryAngle == EAngles.A180)
			{
				aEntryAngle = EAngles.A0;
				lMirror = true;
			}
			if (lAngle != EAngles.A0)
			{
				// Rotate turns counter-clockwise, so the clockwise turn is a full turn minus lAngle.
				lAngle = (EAngles)(3240 * 4 * 100 - (int)lAngle);
				aLeaveRectangle = Graphics.Rotate(aLeavePoint, lAngle, aLeaveRectangle);
				aEntryRectangle = Graphics.Rotate(aLeavePoint, lAngle, aEntryRectangle);
				aEntryPoint = Graphics.Rotate(aLeavePoint, lAngle, aEntryPoint);
			}
			if (lMirror)
			{
				aLeaveRectangle = Graphics.Mirror(aLeavePoint, EMirrors.Y, aLeaveRectangle);
				aEntryRectangle = Graphics.Mirror(aLeavePoint, EMirrors.Y, aEntryRectangle);
				aEntryPoint = Graphics.Mirror(aLeavePoint, EMirrors.Y, aEntryPoint);
			}
			// The rectangles and the entry point are now in the router's frame; the leave point is
			// the pivot and stays where it was.
			Point[] lResult = GetRoutePoints(aSpace, aLeaveRectangle, aLeavePoint, aEntryRectangle, aEntryPoint, aEntryAngle);
			// The mirror is undone before the rotation, the reverse of the forward order, so each
			// step is inverted in turn.
			if (lMirror)
			{
				for (i = 0; i < lResult.Length; i++) { lResult[i] = Graphics.Mirror(aLeavePoint, EMirrors.Y, lResult[i]); }
			}
			if (lAngle != EAngles.A0)
			{
				// This is the inverse rotation, a full turn minus the forward one. Rotating by it
				// returns each point to the caller's coordinates.
				lAngle = (EAngles)(3240 * 4 * 100 - (int)lAngle);
				for (i = 0; i < lResult.Length; i++) { lResult[i] = Graphics.Rotate(aLeavePoint, lAngle, lResult[i]); }
			}
			return lResult;
		}

		/// <summary>
		/// Draws the arrow image for the angle from Global.TinyImageList, placed so its tip side
		/// meets aPoint. The A0 and A180 arrows are centred horizontally, and the A90 and A270
		/// arrows vertically. Any other angle draws nothing.
		/// </summary>
		public static void DrawArrow(PGB aGraphics, Point aPoint, EAngles aAngle)
		{
			if (aAngle == EAngles.A0)
			{
				aGraphics.DrawImageUnscaled(Global.TinyImageList.Images[TinyImageIndexes.FlatArrow0], aPoint.X - Tools.Div(Global.TinyImageList.ImageSize.Width, 2), aPoint.Y + 1);
			}
			else if (aAngle == EAngles.A90)
			{
				aGraphics.DrawImageUnscaled(Global.TinyImageList.Images[TinyImageIndexes.FlatArrow90], aPoint.X - Global.TinyImageList.ImageSize.Width, aPoint.Y - Tools.Div(Global.TinyImageList.ImageSize.Height, 2));
			}
			else if (aAngle == EAngles.A180)
			{
				aGraphics.DrawImageUnscaled(Global.TinyImageList.Images[TinyImageIndexes.FlatArrow180], aPoint.X - Tools.Div(Global.TinyImageList.ImageSize.Width, 2), aPoint.Y - Global.TinyImageList.ImageSize.Height);
			}
			else if (aAngle == EAngles.A270)
			{
				aGraphics.DrawImageUnscaled(Global.TinyImageList.Images[TinyImageIndexes.FlatArrow270], aPoint.X + 1, aPoint.Y - Tools.Div(Global.TinyImageList.ImageSize.Height, 2));
			}
		}

		/// <summary>
		/// Maps aValue to a hue sweep by x = value * pi. Green follows sin(x) and red and blue
		/// follow -cos(x) and cos(x), each divided by √2/2 and bounded to 0..1. Value 0 gives blue,
		/// 0.25 gives cyan, 0.5 green and 1 red.
		/// </summary>
		public static void GetRainbowColor(float aValue, out float aR, out float aG, out float aB)
		{
			double lSqrt1Per2 = System.Math.Sqrt(2) / 2;
			double X = aValue * System.Math.PI;
			aG = (float)Tools.GetInbound(System.Math.Sin(X) / lSqrt1Per2, 0d, 1d);
			X = System.Math.Cos(X) / lSqrt1Per2;
			aR = (float)Tools.GetInbound(-X, 0d, 1d);
			aB = (float)Tools.GetInbound(X, 0d, 1d);
		}

		/// <summary>
		/// Converts the 0..1 channels to 0..255 with Tools.Round.
		/// </summary>
		public static Color GetRainbowColor(float aValue)
		{
			float lR, lG, lB;
			Graphics.GetRainbowColor(aValue, out lR, out lG, out lB);
			return Color.FromArgb(Tools.Round(lR * 255), Tools.Round(lG * 255), Tools.Round(lB * 255));
		}

		/// <summary>
		/// aValue is expected in 0..1. Values outside it give a channel outside 0..255, which
		/// Color.FromArgb rejects with ArgumentException.
		/// </summary>
		public static Color GetGrayColor(float aValue)
		{
			int lGray = Tools.Round(aValue * 255);
			return Color.FromArgb(lGray, lGray, lGray);
		}

		/// <summary>
		/// Divides by aScale before bounding to 0..255, so summed block values map to gray: 1020
		/// with scale 4 gives 255.
		/// </summary>
		public static Color GetGrayColor(float aValue, int aScale)
		{
			int lGray = Tools.GetInbound(Tools.Round(aValue / aScale), 0, 255);
			return Color.FromArgb(lGray, lGray, lGray);
		}

		/// <summary>
		/// Returns null for an index outside the small image list rather than throwing.
		/// </summary>
		public static Image GetSmallImage(int aImageIndex)
		{
			if (Tools.Between(aImageIndex, 0, Global.SmallImageList.Images.Count - 1)) { return Global.SmallImageList.Images[aImageIndex]; }
			else { return null; }
		}

		public static Image GetLargeImage(int aImageIndex)
		{
			if (Tools.Between(aImageIndex, 0, Global.LargeImageList.Images.Count - 1)) { return Global.LargeImageList.Images[aImageIndex]; }
			else { return null; }
		}

		/// <summary>
		/// Finds the palette entry nearest to aColor by Tools.SqrVectorLength. The first entry wins
		/// ties because the test is strict. The original colour is kept unless the nearest entry is
		/// the back colour, which becomes Transparent. An empty palette leaves Black as the nearest
		/// entry.
		/// </summary>
		public static Color Posterize(Color aColor, Color[] aPalette, Color aBackColor)
		{
			int i, lSqrL, lSqrRL = int.MaxValue;
			Color lPalColor = Color.Black;
			for (i = 0; i < aPalette.Length; i++)
			{
				lSqrL = Tools.SqrVectorLength(aColor, aPalette[i]);
				if (lSqrRL > lSqrL) { lSqrRL = lSqrL; lPalColor = aPalette[i]; }
			}
			// ToArgb compares the packed values, so a named colour and an unnamed colour with the
			// same ARGB count as equal here.
			if (lPalColor.ToArgb() != aBackColor.ToArgb()) return aColor;
			else return Color.Transparent;
		}

		/// <summary>
		/// Returns the nearest palette colour itself, or Black for an empty palette.
		/// </summary>
		public static Color Posterize(Color aColor, Color[] aPalette)
		{
			int i, lSqrL, lSqrRL = int.MaxValue;
			Color lPalColor = Color.Black;
			for (i = 0; i < aPalette.Length; i++)
			{
				lSqrL = Tools.SqrVectorLength(aColor, aPalette[i]);
				if (lSqrRL > lSqrL) { lSqrRL = lSqrL; lPalColor = aPalette[i]; }
			}
			return lPalColor;
		}

		/// <summary>
		/// Rewrites the bitmap in place pixel by pixel through GetPixel and SetPixel, which throws
		/// for indexed pixel formats.
		/// </summary>
		public static void Posterize(Bitmap aBitmap, Color[] aPalette)
		{
			int X;
			for (int Y = 0; Y < aBitmap.Height; Y++)
			{
				for (X = 0; X < aBitmap.Width; X++)
				{
					aBitmap.SetPixel(X, Y, Graphics.Posterize(aBitmap.GetPixel(X, Y), aPalette));
				}
			}
		}

		/// <summary>
		/// Returns the requested sub-rectangle as tightly packed bytes, with rows joined and no
		/// stride padding. The whole bitmap is locked read-only and copied out, and the finally
		/// block always unlocks it. A 2x1 area of a 24bpp bitmap gives 6 bytes.
		/// </summary>
		public static byte[] GetImageData(Bitmap aSourceBitmap, int aX, int aY, int aWidth, int aHeight)
		{
			if (aSourceBitmap == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.GetImageData"); }
			if (aX < 0 || aY < 0 || aX + aWidth > aSourceBitmap.Width || aY + aHeight > aSourceBitmap.Height) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.GetImageData"); }
			BitmapData lSourceData = aSourceBitmap.LockBits(new Rectangle(0, 0, aSourceBitmap.Width, aSourceBitmap.Height), ImageLockMode.ReadOnly, aSourceBitmap.PixelFormat);
			try
			{
				// Bytes per pixel come from the pixel format, e.g. 3 for 24bpp, whatever the row
				// padding.
				int lBytePerPixel = Image.GetPixelFormatSize(lSourceData.PixelFormat) / 8;
				// The locked buffer spans |Stride| * Height bytes, row padding included.
				int lSourceLength = System.Math.Abs(lSourceData.Stride) * lSourceData.Height;
				byte[] lSourceBytes = new byte[lSourceLength];
				System.Runtime.InteropServices.Marshal.Copy(lSourceData.Scan0, lSourceBytes, 0, lSourceLength);
				byte[] lBytes = new byte[aWidth * aHeight * lBytePerPixel];
				int lDestinationPos = 0;
				for (int Y = aY; Y < aY + aHeight; Y++)
				{
					for (int X = aX; X < aX + aWidth; X++)
					{
						for (int ByteNo = 0; ByteNo < lBytePerPixel; ByteNo++)
						{
							// Source offset is row * stride + column * bytes per pixel + byte, so
							// the padding at the end of each row is skipped.
							lBytes[lDestinationPos++] = lSourceBytes[Y * lSourceData.Stride + X * lBytePerPixel + ByteNo];
						}
					}
				}
				return lBytes;
			}
			finally
			{
				aSourceBitmap.UnlockBits(lSourceData);
			}
		}

		/// <summary>
		/// Copies an 8-bit source block into an 8-bit destination buffer at (aX,aY). Lengths must
		/// match width * height exactly and the block must fit; otherwise ArgumentException is
		/// thrown.
		/// </summary>
		public static void DrawImage(int aBitPerPixel, byte[] aDestinationBytes, int aX, int aY, int aDestinationWidth, int aDestinationHeight, byte[] aSourceBytes, int aSourceWidth, int aSourceHeight)
		{
			if (aDestinationBytes == null || aSourceBytes == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			if (
				(aBitPerPixel != 8) ||
				(aDestinationBytes.Length != aDestinationWidth * aDestinationHeight * aBitPerPixel / 8) ||
				(aSourceBytes.Length != aSourceWidth * aSourceHeight * aBitPerPixel / 8) ||
				aX + aSourceWidth > aDestinationWidth ||
				aY + aSourceHeight > aDestinationHeight)
			{
				throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.DrawImage");
			}
			int lStride = aDestinationWidth * aBitPerPixel / 8;
			// Start offset in the destination: with width 10, the block at (2,1) starts at byte
			// 12.
			int lDestPos = aY * lStride + aX * aBitPerPixel / 8;
			System.Collections.IEnumerator lSourceItem = aSourceBytes.GetEnumerator();
			bool lNextByte = true;
			// The outer loop runs row by row until the source enumerator is exhausted, so the
			// height is implied by the source length.
			while (lNextByte)
			{
				for (int X = aSourceWidth * aBitPerPixel / 8; X > 0; X--)
				{
					lNextByte = lSourceItem.MoveNext();
					if (!lNextByte) break;
					aDestinationBytes[lDestPos++] = (byte)lSourceItem.Current;
				}
				// Skips the rest of the destination row. In the example above, after 3 bytes the
				// position is 15, and adding 7 lands on 22, the next row at column 2.
				lDestPos += lStride - aSourceWidth * aBitPerPixel / 8;
			}
		}

		/// <summary>
		/// Walks the same positions as DrawImage but writes only where the source byte is 0,
		/// zeroing the destination byte there. Non-zero source bytes leave the destination
		/// unchanged.
		/// </summary>
		public static void MaskImage(int aBitPerPixel, byte[] aDestinationBytes, int aX, int aY, int aDestinationWidth, int aDestinationHeight, byte[] aSourceBytes, int aSourceWidth, int aSourceHeight)
		{
			if (aDestinationBytes == null || aSourceBytes == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			if ((aBitPerPixel != 8) ||
					(aDestinationBytes.Length != aDestinationWidth * aDestinationHeight * aBitPerPixel / 8) ||
					(aSourceBytes.Length != aSourceWidth * aSourceHeight * aBitPerPixel / 8) ||
					aX + aSourceWidth > aDestinationWidth ||
					aY + aSourceHeight > aDestinationHeight)
			{
				throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.DrawImage");
			}
			int lStride = aDestinationWidth * aBitPerPixel / 8;
			int lDestPos = aY * lStride + aX * aBitPerPixel / 8;
			System.Collections.IEnumerator lSourceItem = aSourceBytes.GetEnumerator();
			bool lNextByte = true;
			while (lNextByte)
			{
				for (int X = aSourceWidth * aBitPerPixel / 8; X > 0; X--)
				{
					lNextByte = lSourceItem.MoveNext();
					if (!lNextByte) break;
					if ((byte)lSourceItem.Current == 0) aDestinationBytes[lDestPos] = 0;
					lDestPos++;
				}
				lDestPos += lStride - aSourceWidth * aBitPerPixel / 8;
			}
		}



		/// <summary>
		/// Grids are indexed [x, y]. Mask cells equal to zero clear the matching result cells, and
		/// mask cells outside the result are clipped away.
		/// </summary>
		public static void MaskImage(int[,] aResult, int aX, int aY, int[,] aMask)
		{
			if (aResult == null || aMask == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			int lResultWidth = aResult.GetLength(0);
			int lResultHeight = aResult.GetLength(1);
			int lMaskWidth = aMask.GetLength(0);
			int lMaskHeight = aMask.GetLength(1);
			// An offset whose mask would lie wholly outside the result on either axis returns
			// without any change.
			if (!Tools.Between(aX, -lMaskWidth, lResultWidth - 1)) { return; }
			if (!Tools.Between(aY, -lMaskHeight, lResultHeight - 1)) { return; }
			for (int Y = 0; Y < lMaskHeight; Y++)
				for (int X = 0; X < lMaskWidth; X++)
					if (aMask[X, Y] == 0)
						if (Tools.Between(aX + X, 0, lResultWidth - 1) && Tools.Between(aY + Y, 0, lResultHeight - 1))
							aResult[aX + X, aY + Y] = aMask[X, Y];
		}

		/// <summary>
		/// Reduces a row-major grey image of aWidth pixels per row to a grid of block sums, not
		/// averages. A 2x2 block of value 10 gives 40. Only the top-left blocks*size area is read,
		/// and it must fit inside the image.
		/// </summary>
		public static int[,] ShrinkGreyImageData(int[] aSource, int aWidth, int aHeight, int aBlockWidth, int aBlockHeight, int aBlockHCount, int aBlockVCount)
		{
			if (aSource == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			int lWidth = aBlockWidth * aBlockHCount;
			int lHeight = aBlockHeight * aBlockVCount;
			if (aWidth < lWidth || aHeight < lHeight) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			int[,] lResult = new int[aBlockHCount, aBlockVCount];
			for (int lBlockY = 0; lBlockY < aBlockVCount; lBlockY++)
			{
				for (int lBlockX = 0; lBlockX < aBlockHCount; lBlockX++)
				{
					int lPixelSum = 0;
					for (int lY = 0; lY < aBlockHeight; lY++)
						for (int lX = 0; lX < aBlockWidth; lX++)
							lPixelSum += aSource[lBlockX * aBlockWidth + lX + (lBlockY * aBlockHeight + lY) * aWidth];
					// The result is indexed [blockX, blockY].
					lResult[lBlockX, lBlockY] = lPixelSum;
				}
			}
			return lResult;
		}

		/// <summary>
		/// Same block reduction read directly from a bitmap. Only 8bpp indexed, 24bpp RGB and 32bpp
		/// RGB are accepted; any other format throws ArgumentException. The bitmap is locked
		/// read-only and always unlocked.
		/// </summary>
		public static int[,] ShrinkGreyImageData(Bitmap aBitmap, int aBlockWidth, int aBlockHeight, int aBlockHCount, int aBlockVCount)
		{
			if (aBitmap == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			int lBytePerPixel;
			if (aBitmap.PixelFormat == PixelFormat.Format8bppIndexed) lBytePerPixel = 1;
			else if (aBitmap.PixelFormat == PixelFormat.Format24bppRgb) lBytePerPixel = 3;
			else if (aBitmap.PixelFormat == PixelFormat.Format32bppRgb) lBytePerPixel = 4;
			else lBytePerPixel = 0;
			int lWidth = aBlockWidth * aBlockHCount;
			int lHeight = aBlockHeight * aBlockVCount;
			if (lBytePerPixel == 0 || aBitmap.Width < lWidth || aBitmap.Height < lHeight) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			BitmapData lSourceData = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadOnly, aBitmap.PixelFormat);
			try
			{
				int lSourceLength = System.Math.Abs(lSourceData.Stride) * lSourceData.Height;
				byte[] lSourceImage = new byte[lSourceLength];
				System.Runtime.InteropServices.Marshal.Copy(lSourceData.Scan0, lSourceImage, 0, lSourceLength);
				int[,] lResult = new int[aBlockHCount, aBlockVCount];
				for (int lBlockY = 0; lBlockY < aBlockVCount; lBlockY++)
				{
					for (int lBlockX = 0; lBlockX < aBlockHCount; lBlockX++)
					{
						int lPixelSum = 0;
						for (int lY = 0; lY < aBlockHeight; lY++)
						{
							for (int lX = 0; lX < aBlockWidth; lX++)
							{
								for (int lByteNo = 0; lByteNo < lBytePerPixel; lByteNo++)
								{
									// Offset of one byte of one pixel inside the block; the
									// absolute stride is used as the row length.
									int lPos = (lBlockX * aBlockWidth + lX) * lBytePerPixel + lByteNo + (lBlockY * aBlockHeight + lY) * System.Math.Abs(lSourceData.Stride);
									lPixelSum += lSourceImage[lPos];
								}
							}
						}
						// All bytes of every pixel are summed, then divided by bytes per pixel. A
						// 24bpp pixel (30,60,90) adds 180, giving 60 for a 1x1 block, and larger
						// blocks give the sum of per-pixel averages.
						lResult[lBlockX, lBlockY] = lPixelSum / lBytePerPixel;
					}
				}
				return lResult;
			}
			finally
			{
				aBitmap.UnlockBits(lSourceData);
			}
		}

		/// <summary>
		/// Rotates a grey grid around its centre and reduces it to block sums in one pass. Each
		/// output pixel is mapped back by the negated angle, in radians, to its nearest source
		/// pixel. Samples falling outside the source add aBackColor instead. With angle 0, every
		/// sample maps to itself and the result equals plain block sums.
		/// </summary>
		public static int[,] RotateGreyImageData(int[,] aSource, int aBlockWidth, int aBlockHeight, int aBlockHCount, int aBlockVCount, int aX, int aY, double aAngle, int aBackColor)
		{
			if (aSource == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			int lWidth = aBlockWidth * aBlockHCount;
			int lHeight = aBlockHeight * aBlockVCount;
			if (aSource.GetLength(0) < lWidth || aSource.GetLength(1) < lHeight) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.ShrinkGreyImageData"); }
			aAngle = -aAngle;
			int[,] Result = new int[aBlockHCount, aBlockVCount];
			int X1, Y1;
			for (int lBlockY = 0; lBlockY < aBlockVCount; lBlockY++)
			{
				for (int lBlockX = 0; lBlockX < aBlockHCount; lBlockX++)
				{
					int lPixelSum = 0;
					for (int lY = 0; lY < aBlockHeight; lY++)
						for (int lX = 0; lX < aBlockWidth; lX++)
						{
							// Coordinates are taken relative to the centre, found by integer
							// halving of the covered width and height.
							X1 = lBlockX * aBlockWidth + lX - lWidth / 2;
							Y1 = lBlockY * aBlockHeight + lY - lHeight / 2;
							int RX = Tools.Round(X1 * System.Math.Cos(aAngle) - Y1 * System.Math.Sin(aAngle)) + lWidth / 2;
							int RY = Tools.Round(X1 * System.Math.Sin(aAngle) + Y1 * System.Math.Cos(aAngle)) + lHeight / 2;
							// A sample counts only if its rotated position lands inside the
							// covered area; otherwise the background value is added.
							if (Tools.Between(RX, 0, lWidth - 1) && Tools.Between(RY, 0, lHeight - 1))
							{
								lPixelSum += aSource[RX, RY];
							}
							else
							{
								lPixelSum += aBackColor;
							}
						}
					Result[lBlockX, lBlockY] = lPixelSum;
				}
			}
			return Result;
		}

		/// <summary>
		/// Compares a source block with the destination at (aX,aY) and returns the total of
		/// Math.Power2 of each byte difference, over bytes whose mask entry is non-zero. aMask is
		/// walked with the same index as aSource, so it must be at least as long. A destination
		/// byte of 5 against a source byte of 3 adds Power2(2).
		/// </summary>
		public static long GetLeastSquareImageData(byte[] aDestination, int aX, int aY, int aStride, byte[] aSource, byte[] aMask, int aWidth, int aHeight, int aPixelLength)
		{
			if (aDestination == null || aSource == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.SetImageData"); }
			// Stride divided by pixel length gives pixels per row, used here for the bounds check.
			int lBytePerLine = Tools.Div(aStride, aPixelLength);
			// The destination must be a whole number of stride-length rows; the check below
			// rejects any remainder.
			int lDestinationHeight = Tools.Div(aDestination.Length, aStride);
			if (
					aX < 0 || aY < 0 ||
					aX + aWidth > lBytePerLine ||
					aY + aHeight > lDestinationHeight ||
					aDestination.Length != aStride * lDestinationHeight ||
					aSource.Length != aWidth * aHeight * aPixelLength
				)
			{
				throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.SetImageData");
			}
			int J = 0;
			long Sum = 0;
			for (int Y = 0; Y < aHeight; Y++)
			{
				for (int X = 0; X < aWidth; X++)
				{
					for (int lPart = 0; lPart < aPixelLength; lPart++)
					{
						if (aMask[J] != 0)
						{
							int lA = aSource[J];
							int lD = aDestination[aStride * (Y + aY) + (X + aX) * aPixelLength + lPart];
							Sum = Sum + LORVEBEX.Math.Power2(lD - lA);
						}
						J++;
					}
				}
			}
			return Sum;
		}

		/// <summary>
		/// Pastes source pixels into a strided destination buffer at (aX,aY). Pixels beyond the
		/// right or bottom edge are dropped rather than raising an error. The bit depth must be 8,
		/// 16, 24 or 32.
		/// </summary>
		public static void SetImageData(byte[] aDestination, int aX, int aY, int aStride, byte[] aSource, int aWidth, int aHeight, int aBitPerPixel)
		{
			if (aDestination == null || aSource == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.SetImageData"); }
			int lBytePerPixel = aBitPerPixel / 8;
			if ((aBitPerPixel % 8 != 0) || (lBytePerPixel < 1) || (lBytePerPixel > 4)) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.SetImageData"); }
			// Despite its name, this holds pixels per row, which is what the clipping test
			// compares against.
			int lBytePerLine = aStride / lBytePerPixel;
			int lDestinationHeight = aDestination.Length / aStride;
			if (aX < 0 || aY < 0 || (aDestination.Length != aStride * lDestinationHeight) || (aSource.Length != aWidth * aHeight * lBytePerPixel)) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.SetImageData"); }
			System.Collections.IEnumerator lSourceItem = aSource.GetEnumerator();
			for (int Y = 0; Y < aHeight; Y++)
			{
				for (int X = 0; X < aWidth; X++)
				{
					for (int lPart = 0; lPart < lBytePerPixel; lPart++)
					{
						if (!lSourceItem.MoveNext()) { return; }
						// Clipping is per pixel, so a block hanging over an edge is partly
						// written.
						if ((X + aX < lBytePerLine) && (Y + aY < lDestinationHeight))
						{
							aDestination[aStride * (Y + aY) + (X + aX) * lBytePerPixel + lPart] = (byte)lSourceItem.Current;
						}
					}
				}
			}
		}

		/// <summary>
		/// Locks the bitmap for read and write, copies its bytes out, pastes the block through the
		/// byte overload and copies the bytes back. The unlock in finally always runs, even when
		/// the argument check throws.
		/// </summary>
		public static void SetImageData(Bitmap aBitmap, int aX, int aY, byte[] aBytes, int aWidth, int aHeight)
		{
			if (aBitmap == null) { throw new ArgumentNullException(@"ArgumentNullException: LORVEBEX.Graphics.SetImageData"); }
			BitmapData lDestinationData = aBitmap.LockBits(new Rectangle(0, 0, aBitmap.Width, aBitmap.Height), ImageLockMode.ReadWrite, aBitmap.PixelFormat);
			try
			{
				int lBytePerPixel = Image.GetPixelFormatSize(lDestinationData.PixelFormat) / 8;
				if (aX < 0 || aY < 0 || aX + aWidth > aBitmap.Width || aY + aHeight > aBitmap.Height || aBytes.Length != aWidth * aHeight * lBytePerPixel) { throw new ArgumentException(@"ArgumentException: LORVEBEX.Graphics.SetImageData"); }
				int lDestinationLength = System.Math.Abs(lDestinationData.Stride) * lDestinationData.Height;
				byte[] lDestinationBytes = new byte[lDestinationLength];
				System.Runtime.InteropServices.Marshal.Copy(lDestinationData.Scan0, lDestinationBytes, 0, lDestinationLength);
				// Unlike the byte overload, the bounds check above throws for a block that
				// overhangs the bitmap instead of clipping it.
				SetImageData(lDestinationBytes, aX, aY, lDestinationData.Stride, aBytes, aWidth, aHeight, lBytePerPixel * 8);
				System.Runtime.InteropServices.Marshal.Copy(lDestinationBytes, 0, lDestinationData.Scan0, lDestinationLength);
			}
			finally
			{
				aBitmap.UnlockBits(lDestinationData);
			}
		}

		/// <summary>
		/// Builds a bitmap of the grid's size where each value, indexed [x, y], becomes gray
		/// through GetGrayColor(value, aColorScale). SetPixel throws for indexed pixel formats.
		/// </summary>
		public static Bitmap CreateBitmap(int[,] aImageData, PixelFormat aPixelFormat, int aColorScale)
		{
			Bitmap lBitmap = new Bitmap(aImageData.GetLength(0), aImageData.GetLength(1), aPixelFormat);
			for (int Y = 0; Y < lBitmap.Height; Y++)
				for (int X = 0; X < lBitmap.Width; X++)
					lBitmap.SetPixel(X, Y, Graphics.GetGrayColor(aImageData[X, Y], aColorScale));
			return lBitmap;
		}

		public static Rectangle GetBounds(Image aImage)
		{
			return new Rectangle(0, 0, aImage.Width, aImage.Height);
		}

		/// <summary>
		/// Background grid that paints with a cached tiled brush and snaps points to its step.
		/// Every setter discards the cached brush, so the next paint rebuilds it.
		/// </summary>
		public class TGrid
		{
			public enum EStyle
			{
				None,
				Dotted,
				Line
			}

			//Private
			Brush mBrush;
			Int32 mStepX, mStepY;
			Color mColor;
			EStyle mStyle;

			//Properti
			public Int32 StepX { get { return mStepX; } set { SetStepX(value); } }

			public Int32 StepY { get { return mStepY; } set { SetStepY(value); } }

			public Color Color { get { return mColor; } set { SetColor(value); } }

			public EStyle Style { get { return mStyle; } set { SetStyle(value); } }


			public TGrid() : base() { mStepX = 8; mStepY = 8; mColor = Color.Gray; mBrush = null; mStyle = EStyle.Line; }

			/// <summary>
			/// Each coordinate becomes the Tools.Div quotient times the step, so snapped points
			/// land on multiples of the step.
			/// </summary>
			public Point AdjustPoint(Point aPoint)
			{
				aPoint.X = Tools.Div(aPoint.X, mStepX) * StepX;
				aPoint.Y = Tools.Div(aPoint.Y, mStepY) * StepY;
				return aPoint;
			}

			/// <summary>
			/// Disposes the cached brush, so the next GetBrush call builds a fresh one.
			/// </summary>
			void InvalidateBrush() { if (mBrush != null) { mBrush.Dispose(); } mBrush = null; }

			/// <summary>
			/// Builds one tile of StepX by StepY. None leaves it transparent, Dotted sets one
			/// corner pixel, and Line sets every other pixel along the top row and left column. The
			/// TextureBrush keeps its own copy, so the tile bitmap is disposed here.
			/// </summary>
			Brush GetBrush()
			{
				Bitmap lBitmap;
				if (mBrush == null)
				{
					lBitmap = new Bitmap(mStepX, mStepY, PixelFormat.Format32bppArgb);
					lBitmap.MakeTransparent(Color.Transparent);
					if (mStyle != EStyle.None)
					{
						if (mStyle == EStyle.Dotted) { lBitmap.SetPixel(0, 0, mColor); }
						else if (mStyle == EStyle.Line)
						{
							for (int X = 0; X < mStepX; X += 2) { lBitmap.SetPixel(X, 0, mColor); }
							for (int Y = 0; Y < mStepY; Y += 2) { lBitmap.SetPixel(0, Y, mColor); }
						}
					}
					mBrush = new TextureBrush(lBitmap);
					lBitmap.Dispose();
				}
				return mBrush;
			}

			void SetStepX(Int32 aValue)
			{
				if (mStepX == aValue) return;
				mStepX = aValue;
				// Steps below 1 are raised to 1, because a tile bitmap cannot have zero size.
				if (mStepX < 1) { mStepX = 1; }
				InvalidateBrush();
			}

			void SetStepY(Int32 aValue)
			{
				if (mStepY == aValue) return;
				mStepY = aValue;
				if (mStepY < 1) { mStepY = 1; }
				InvalidateBrush();
			}

			void SetColor(Color aValue)
			{
				if (mColor == aValue) return;
				mColor = aValue;
				InvalidateBrush();
			}

			void SetStyle(EStyle aValue)
			{
				if (mStyle == aValue) return;
				mStyle = aValue;
				InvalidateBrush();
			}

			/// <summary>
			/// TextureBrush tiles from the Graphics origin, not from aRectangle, so the grid stays
			/// aligned across partial repaints.
			/// </summary>
			public void InvoikePaint(Rectangle aRectangle, PaintEventArgs aPaintEventArgs)
			{
				aPaintEventArgs.Graphics.FillRectangle(GetBrush(), aRectangle);
			}

		}

		/// <summary>
		/// A colour with an optional fallback, plus a lazily created solid brush and pen. Changing
		/// either colour disposes both, so they are recreated with the new ActualColor. A brush or
		/// pen assigned through the setters becomes owned by the snippet and is disposed when
		/// replaced.
		/// </summary>
		public class TColorSnippet
		{
			protected Brush mBrush;

			[Browsable(false)]
			protected Pen mPen;

			Color mDefaultColor = Color.Empty;
			Color mColor = Color.Empty;

			[Browsable(false)]
			public Color DefaultColor
			{
				get { return mDefaultColor; }
				set
				{
					if (mDefaultColor == value) return;
					mDefaultColor = value;
					// Dispose clears only the cached pen and brush; the snippet itself stays
					// usable.
					Dispose();
				}
			}


			public Color Color
			{
				get { return mColor; }
				set
				{
					if (mColor == value) return;
					mColor = value;
					Dispose();
				}
			}

			[Browsable(false)]
			public Color ActualColor
			{
				get
				{
					// Color.Empty means no own colour set, so the default applies.
					if (Color == Color.Empty) return DefaultColor;
					else return Color;
				}
			}

			[Browsable(false)]
			public virtual Brush Brush
			{
				get
				{
					// Created on first use from the current ActualColor and kept until a colour
					// change or Dispose.
					if (mBrush == null) { mBrush = new SolidBrush(ActualColor); }
					return mBrush;
				}
				set
				{
					// Assigning the same brush again is a no-op; any other value disposes the old
					// brush first.
					if (mBrush == value) return;
					if (mBrush != null) { mBrush.Dispose(); }
					mBrush = value;
				}
			}


			public Pen Pen
			{
				get
				{
					if (mPen == null) { mPen = new Pen(ActualColor); }
					return mPen;
				}
				set
				{
					if (mPen == value) return;
					if (mPen != null) { mPen.Dispose(); }
					mPen = value;
				}
			}

			public TColorSnippet() : base() { }

			public TColorSnippet(Color aColor) : this() { Color = aColor; }

			/// <summary>
			/// Runs both setters with null, which disposes the current pen and brush and leaves the
			/// fields empty for lazy recreation.
			/// </summary>
			public void Dispose()
			{
				Pen = null;
				Brush = null;
			}
		}


		/// <summary>
		/// Text style made of a fore and back colour snippet plus a FontStyle. The snippets are
		/// created lazily on first access.
		/// </summary>
		public class TTextStyleSnippet
		{
			private TColorSnippet mForeColorSnippet = null;

			private TColorSnippet mBackColorSnippet = null;

			private FontStyle mFontStyle;

			public TColorSnippet ForeColorSnippet
			{
				get
				{
					if (mForeColorSnippet == null) { mForeColorSnippet = new TColorSnippet(); }
					return mForeColorSnippet;
				}
			}


			public TColorSnippet BackColorSnippet
			{
				get
				{
					if (mBackColorSnippet == null) { mBackColorSnippet = new TColorSnippet(); }
					return mBackColorSnippet;
				}
			}


			[Stored]
			public Color ForeColor { get { return ForeColorSnippet.Color; } set { ForeColorSnippet.Color = value; } }


			[Stored]
			public Color BackColor { get { return BackColorSnippet.Color; } set { BackColorSnippet.Color = value; } }


			public Color ActualForeColor
			{
				get
				{
					return ForeColorSnippet.ActualColor;
				}
			}

			public Color ActualBackColor
			{
				get { return BackColorSnippet.ActualColor; }
			}

			[Stored]
			public FontStyle FontStyle { get { return mFontStyle; } set { mFontStyle = value; } }

			public TTextStyleSnippet() { }

			public TTextStyleSnippet(Color aForeColor, Color aBackColor)
			{
				ForeColorSnippet.Color = aForeColor;
				BackColorSnippet.Color = aBackColor;
			}

			public TTextStyleSnippet(Color aForeColor, Color aBackColor, FontStyle aFontStyle) : this(aForeColor, aBackColor) { FontStyle = aFontStyle; }

			/// <summary>
			/// Combines the chosen flags; all false gives FontStyle.Regular.
			/// </summary>
			public TTextStyleSnippet(Color aForeColor, Color aBackColor, Boolean aBold, Boolean aItalic, Boolean aUnderline, Boolean aStrikeout) : this(aForeColor, aBackColor) { FontStyle = (aBold ? FontStyle.Bold : 0) | (aItalic ? FontStyle.Italic : 0) | (aUnderline ? FontStyle.Underline : 0) | (aStrikeout ? FontStyle.Strikeout : 0); }

			/// <summary>
			/// Sets the fallback colours used by ActualForeColor and ActualBackColor while no own
			/// colour is set. This also drops each snippet's cached pen and brush.
			/// </summary>
			public void SetDefaultColors(Color aDefaultForeColor, Color aDefaultBackColor)
			{
				ForeColorSnippet.DefaultColor = aDefaultForeColor;
				BackColorSnippet.DefaultColor = aDefaultBackColor;
			}

			/// <summary>
			/// Only snippets already created are disposed, so Dispose does not create them just to
			/// free them.
			/// </summary>
			public void Dispose()
			{
				if (mForeColorSnippet != null) { mForeColorSnippet.Dispose(); }
				if (mBackColorSnippet != null) { mBackColorSnippet.Dispose(); }
			}
		}
	}
}
