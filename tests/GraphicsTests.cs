/*
 * Checks the graphics helpers: mapping model coordinates to the screen through a viewport, with
 * and without mirroring, and scaling. It also checks colour blending and byte-order conversion,
 * writing and reading raw pixel bytes, a squared-difference sum over an image window, and centring
 * a small square in a rectangle. Further cases rotate rectangles about a point and route
 * connectors between rectangles from different sides.
 */
using System.Drawing;
using System.Drawing.Imaging;
using LORVEBEX.Types;
using Xunit;
using Rectangle = System.Drawing.Rectangle;

namespace LORVEBEX.Tests
{
	public class GraphicsTests
	{
		[Fact]
		public void MapsAViewPortBlendsColoursAndPatchesABitmap()
		{
			var lViewPort = new TViewPort { Location = new Point(100, 0), HorzMul = 2, HorzDiv = 1 };
			lViewPort.Screen.Left = 10;
			// (150 - 100) * 2 / 1 = 100, and the screen left of 10 gives 110.
			Assert.Equal(110, Graphics.TransferH(150, lViewPort));
			lViewPort.MirrorX = true;
			lViewPort.Screen.Width = 400;
			// Mirrored on X, the 100 is counted back from the right edge: 10 + 400 - 100 = 310.
			Assert.Equal(310, Graphics.TransferH(150, lViewPort));
			lViewPort.Init();
			lViewPort.VertMul = 96;
			lViewPort.VertDiv = 72;
			// 10 * 96 / 72 = 13.33, which truncates to 13.
			Assert.Equal(13, Graphics.ScaleV_(10, lViewPort));

			// Step 3 of 4 from black to white: 255 * 3 / 4 = 191.25, which becomes 191 in each
			// channel.
			Assert.Equal(Color.FromArgb(191, 191, 191), Graphics.GetGradient(Color.Black, Color.White, 3, 4));
			// The lowest byte of the number becomes red, so 0x563412 gives red 0x12, green 0x34
			// and blue 0x56.
			Assert.Equal(Color.FromArgb(255, 0x12, 0x34, 0x56).ToArgb(), Graphics.RGBToColor(0x563412).ToArgb());

			using (var lBitmap = new Bitmap(5, 3, PixelFormat.Format24bppRgb))
			{
				// Two 3-byte pixels are written at (3, 2); reading three pixels from (2, 2) gives
				// the untouched black pixel first.
				Graphics.SetImageData(lBitmap, 3, 2, new byte[] { 1, 2, 3, 4, 5, 6 }, 2, 1);
				Assert.Equal(new byte[] { 0, 0, 0, 1, 2, 3, 4, 5, 6 }, Graphics.GetImageData(lBitmap, 2, 2, 3, 1));
				// The pixel's bytes are stored blue first, so the bytes 1, 2, 3 read back as red
				// 3, green 2, blue 1.
				Assert.Equal(Color.FromArgb(3, 2, 1).ToArgb(), lBitmap.GetPixel(3, 2).ToArgb());
			}
			byte[] lRows = new byte[16 * 3];
			lRows[16 * 2 + 3 * 3] = 7;
			// With a row stride of 16 and 3 bytes a pixel, the 7 sits on row 2 at x = 3, inside
			// the compared window. Against zeros it adds 7 * 7 = 49.
			Assert.Equal(49, Graphics.GetLeastSquareImageData(lRows, 3, 2, 16, new byte[6], new byte[] { 1, 1, 1, 1, 1, 1 }, 2, 1, 3));
			// The centre of (10, 20, 100, 50) is (60, 45), and half of 6 back from it gives the
			// corner (57, 42).
			Assert.Equal(new Rectangle(57, 42, 5, 5), Graphics.GetMiddleCenterLugRect(new Rectangle(10, 20, 100, 50), 6));
		}

		[Fact]
		public void RotatesRectanglesAndRoutesConnectorsFromEverySide()
		{
			var lRectangle = new Rectangle(10, 20, 5, 3);
			// A half turn about the origin maps the right and bottom edges to -(10 + 5 - 1) = -14
			// and -(20 + 3 - 1) = -22, with the size kept.
			Assert.Equal(new Rectangle(-14, -22, 5, 3), Graphics.Rotate(Point.Empty, EAngles.A180, lRectangle));
			// Quarter turns swap X with Y and width with height, and change the signs, so the size
			// can come out negative.
			Assert.Equal(new Rectangle(20, -10, 3, -5), Graphics.Rotate(Point.Empty, EAngles.A90, lRectangle));
			Assert.Equal(new Rectangle(-20, 10, -3, 5), Graphics.Rotate(Point.Empty, EAngles.A270, lRectangle));

			var lTop = new Rectangle(0, 0, 100, 50);
			var lLow = new Rectangle(0, 200, 100, 50);
			// Two connectors that face each other on one vertical line join with a straight
			// two-point route, in either direction.
			Assert.Equal(new[] { new Point(50, 50), new Point(50, 200) },
				Graphics.GetRoutePoints(10, lTop, new Point(50, 50), EAngles.A180, lLow, new Point(50, 200), EAngles.A0));
			Assert.Equal(new[] { new Point(50, 200), new Point(50, 50) },
				Graphics.GetRoutePoints(10, lLow, new Point(50, 200), EAngles.A0, lTop, new Point(50, 50), EAngles.A180));
			// A connector that leaves the right side toward a target entered from below needs
			// three bends to reach it.
			Assert.Equal(new[] { new Point(100, 25), new Point(155, 25), new Point(155, 160), new Point(250, 160), new Point(250, 150) },
				Graphics.GetRoutePoints(10, lTop, new Point(100, 25), EAngles.A90, new Rectangle(200, 100, 100, 50), new Point(250, 150), EAngles.A180));
			Assert.Equal(new[] { new Point(50, 50), new Point(50, 225), new Point(200, 225) },
				Graphics.GetRoutePoints(10, lTop, new Point(50, 50), EAngles.A180, new Rectangle(200, 200, 100, 50), new Point(200, 225), EAngles.A270));
		}
	}
}
