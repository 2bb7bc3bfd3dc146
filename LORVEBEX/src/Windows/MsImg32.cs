/*
 * Declares the msimg32.dll routines AlphaBlend and TransparentBlt. It also defines the
 * BlendFunction structure that AlphaBlend takes, laid out like the native BLENDFUNCTION.
 */
using System;
using System.Runtime.InteropServices;
using LORVEBEX.Types;

namespace LORVEBEX.Windows
{
    static public class MsImg32
    {
        [DllImport("msimg32.dll", SetLastError=true)]
        public static extern Boolean AlphaBlend(
            IntPtr aDestinationHDC, Int32 aDestinationLeft, Int32 aDestinationTop, Int32 aDestinationWidth, Int32 aDestinationHeight,
            IntPtr aSourceHDC, Int32 aSourceLeft, Int32 aSourceTop, Int32 aSourceWidth, Int32 aSourceHeigth,
            BlendFunction aBlendFunction);

        [DllImport("msimg32.dll", SetLastError = true)]
        public static extern Boolean TransparentBlt(
            IntPtr aDestinationHDC, Int32 aDestinationLeft, Int32 aDestinationTop, Int32 aDestinationWidth, Int32 aDestinationHeight,
            IntPtr aSourceHDC, Int32 aSourceLeft, Int32 aSourceTop, Int32 aSourceWidth, Int32 aSourceHeigth,
            Int32 aTransparentColor);

        /// <summary>
        /// The four byte fields must stay in this order, because sequential layout passes them to
        /// the native call in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BlendFunction
        {
            public Byte BlendOp;
            public Byte BlendFlags;
            public Byte SourceConstantAlpha;
            public Byte AlphaFormat;

            /// <summary>
            /// aAlpha scales the whole source on top of its per-pixel alpha: 255 leaves the
            /// per-pixel values as they are, and 128 draws the source at about half strength.
            /// </summary>
            public void Initialize(Byte aAlpha)
            {
                this.BlendOp = 0; // AC_SRC_OVER
                this.BlendFlags = 0;
                this.SourceConstantAlpha = aAlpha;
                this.AlphaFormat = 1; // AC_SRC_ALPHA
            }
        }
    }
}
