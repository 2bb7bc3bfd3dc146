using System;
using System.Drawing;

namespace LORVEBEX
{
	/// <summary>
	/// Maps model coordinates to the screen: a value less Location is scaled by Mul/Div and placed
	/// in the Screen area, mirrored on X or Y when asked.
	/// </summary>
	public class TViewPort
	{
		/// <summary>
		/// The screen area that the viewport draws into.
		/// </summary>
		public class TScreen
		{
			public int Left;
			public int Top;
			public int Width;
			public int Height;

			public Rectangle Rectangle { get { return new Rectangle(Left, Top, Width, Height); } }
		}

		public Point Location;
		public int HorzMul;
		public int HorzDiv;
		public int VertMul;
		public int VertDiv;
		public bool MirrorX;
		public bool MirrorY;
		public TScreen Screen = new TScreen();

		public TViewPort()
		{
			Init();
		}

		/// <summary>
		/// A one to one mapping at the origin, with no mirroring.
		/// </summary>
		public void Init()
		{
			Location = Point.Empty;
			HorzMul = 1;
			HorzDiv = 1;
			VertMul = 1;
			VertDiv = 1;
			MirrorX = false;
			MirrorY = false;
		}
	}
}
