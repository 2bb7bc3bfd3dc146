/*
 * Declares user32.dll entry points for device contexts, window state, messages, scrolling and text
 * drawing, plus helpers built on them. The enable, disable and collect helpers each create a
 * throwaway User32 instance so that a private instance method can serve as the EnumThreadWindows
 * callback, and they run that callback once per window of the given thread, defaulting to the
 * current one. The scroll helpers fill a TScrollInfo from a window and turn a scroll-message code
 * into a new position or a delta from the current one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LORVEBEX.Types;

namespace LORVEBEX.Windows
{
    public sealed class User32
    {
        public const Int32 SM_CXSCREEN = 0;
        public const Int32 SM_CYSCREEN = 1;
        public const Int32 NULL = 0;

        /// <summary>
        /// The callback returns true to let the enumeration continue; all callbacks here do so, so
        /// every window is visited.
        /// </summary>
        public delegate Boolean EnumWindows_Callback(IntPtr aHandle, ref Object aParam);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr GetDC(IntPtr aHWnd);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Int32 GetSystemMetrics(Int32 aSM);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr GetWindowDC(IntPtr aHWnd);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr ReleaseDC(IntPtr aHWnd, IntPtr aHDC);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean DestroyIcon(IntPtr aHIcon);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Int32 SetForegroundWindow(IntPtr aHandle);

        [DllImport("user32.dll", SetLastError = true)]
        public unsafe static extern Int32 FrameRect(IntPtr aHDC, LORVEBEX.Types.Rectangle* aRectangle, IntPtr aHBRUSH);

        [DllImport("user32.dll", SetLastError = true)]
        public unsafe static extern Int32 FillRect(IntPtr aHDC, LORVEBEX.Types.Rectangle* aRectangle, IntPtr aHBRUSH);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean EnableWindow(IntPtr aHandle, Boolean aEnable);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean EnumWindows(EnumWindows_Callback aCallback, IntPtr aParam);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean EnumThreadWindows(Int32 aThreadID, EnumWindows_Callback aCallback, ref Object aParam);

        /// <summary>
        /// The ref overload passes the address of an Int32 as lParam, so the receiving window can
        /// write a result back into the caller's variable.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr SendMessage(IntPtr aHWnd, Int32 aMsg, Int32 aWParam, ref Int32 aLParam);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr SendMessage(IntPtr aHWnd, Int32 aMsg, Int32 aWParam, Int32 aLParam);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr SendMessage(IntPtr aHWnd, Int32 aMsg, IntPtr aWParam, IntPtr aLParam);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Int32 GetWindowLong(IntPtr aHWnd, Int32 aIndex);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Int32 SetWindowLong(IntPtr aHWnd, Int32 aIndex, Int32 aValue);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr SetScrollInfo(IntPtr aHWnd, Int32 aBarFlag, ref TScrollInfo ScrollInfo, Boolean aRedraw);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean GetScrollInfo(IntPtr aHWnd, Int32 aBarFlag, ref TScrollInfo aScrollInfo);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern IntPtr SetScrollPos(IntPtr aHWnd, Int32 aBarFlag, Int32 aPosition, Boolean aRedraw);

        [DllImport("user32.dll", SetLastError=true)]
        public unsafe static extern Int32 DrawText(IntPtr aHDC, String aText, Int32 aLength, LORVEBEX.Types.Rectangle* aRectangle, Int32 aFormat);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Boolean GetMessage(ref System.Windows.Forms.Message aMessage, Int32 aHWnd, UInt32 aFilterMin, UInt32 aFilterMax);

        [DllImport("user32.dll", SetLastError=true)]
        public static extern Int32 DispatchMessage(ref Message aMessage);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 TranslateMessage(ref Message aMessage);

        /// <summary>
        /// Mirrors the native SCROLLINFO: seven Int32 fields in native order, 28 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct TScrollInfo
        {
            public Int32 cbSize;
            public Int32 fMask;
            public Int32 nMin;
            public Int32 nMax;
            public Int32 nPage;
            public Int32 nPos;
            public Int32 nTrackPos;

            /// <summary>
            /// cbSize must hold the structure size (28) before GetScrollInfo or SetScrollInfo use
            /// it; the other fields are zeroed. Because this is a struct, Init must be called on
            /// the variable itself, not on a copy.
            /// </summary>
            public void Init()
            {
                this.cbSize = Marshal.SizeOf(typeof(TScrollInfo));

                this.fMask = 0;
                this.nMin = 0;
                this.nMax = 0;
                this.nPage = 0;
                this.nPos = 0;
                this.nTrackPos = 0;
            }
        }

        /// <summary>
        /// aParam is ignored; every window reached is enabled.
        /// </summary>
        private Boolean EnableWindows_Callback( IntPtr aHandle, ref Object aParam )
        {
            EnableWindow(aHandle, true);
            return true;
        }

        public static Boolean EnableWindows(Int32 aThreadID)
        {
            // The instance only supplies a target for the callback delegate, which the local keeps
            // alive for the whole synchronous EnumThreadWindows call.
            User32   locInstance = new User32();
            EnumWindows_Callback locCallback = new EnumWindows_Callback(locInstance.EnableWindows_Callback);

            Object locParam = null;
            // Returns EnumThreadWindows' own result.
            return EnumThreadWindows(aThreadID, locCallback, ref locParam);
        }

        public static Boolean EnableWindows()
        {
            return EnableWindows(Kernel32.GetCurrentThreadId());
        }

        private Boolean DisableWindows_Callback( IntPtr aHandle, ref Object aParam )
        {
            EnableWindow(aHandle, false);
            return true;
        }

        public static Boolean DisableWindows( Int32 aThreadID )
        {
            User32   locInstance = new User32();
            EnumWindows_Callback locCallback = new EnumWindows_Callback(locInstance.DisableWindows_Callback);

            Object locParam = null;
            return EnumThreadWindows(aThreadID, locCallback, ref locParam);
        }

        public static Boolean DisableWindows()
        {
            return DisableWindows(Kernel32.GetCurrentThreadId());
        }

        /// <summary>
        /// Appends each handle in enumeration order; aParam must be an ArrayList, or the cast
        /// yields null and Add throws.
        /// </summary>
        private Boolean EnumChildWindows_Callback( IntPtr aHandle, ref Object aArrayList )
        {
            (aArrayList as ArrayList).Add(aHandle);
            return true;
        }

        /// <summary>
        /// Enumerates the top-level windows of the thread, not child windows; aHandles is not
        /// cleared, so existing entries stay and new handles follow them.
        /// </summary>
        public static Boolean EnumChildWindows( Int32 aThreadID, ArrayList aHandles )
        {
            User32   locInstance = new User32();
            EnumWindows_Callback locCallback = new EnumWindows_Callback(locInstance.EnumChildWindows_Callback);

            Object locParam;
            locParam = aHandles;
            return EnumThreadWindows(aThreadID, locCallback, ref locParam);
        }

        public static Boolean EnumChildWindows( ArrayList aHandles )
        {
            return EnumChildWindows(Kernel32.GetCurrentThreadId(), aHandles);
        }

        /// <summary>
        /// The structure is reset before the mask is set; GetScrollInfo's return value is
        /// discarded, so if the call fails the fields keep the values Init gave them.
        /// </summary>
        public static void GetScrollBarInfo( IntPtr aHWnd, Int32 aScrollBar, ref TScrollInfo aScrollInfo )
        {
            aScrollInfo.Init();

            // 23 is 1 + 2 + 4 + 16, the sum of the four flags named in the comment.
            aScrollInfo.fMask = 23; // SIF_PAGE | SIF_POS | SIF_RANGE | SIF_TRACKPOS
            User32.GetScrollInfo(aHWnd, aScrollBar, ref aScrollInfo);
        }

        /// <summary>
        /// Picks the new position for a scroll request; aRTLFactor multiplies line and page steps,
        /// so -1 reverses their direction. For example, with nPos 10, nPage 5 and factor 1,
        /// SB_PAGEDOWN gives 15 and SB_LINEUP gives 9.
        /// </summary>
        public static Int32 GetScrollBarPosition( TScrollInfo aScrollInfo, Int32 aScrollCode, Int32 aRTLFactor )
        {
            Int32 locPosition;

            // Only the low word carries the scroll code, so a thumb position packed into the high
            // word does not affect the choice.
            switch (aScrollCode & 0xFFFF)
            {
                case 0 : // SB_LINEUP
                    locPosition = aScrollInfo.nPos - aRTLFactor;
                    break;
                case 1 : // SB_LINEDOWN 1
                    locPosition = aScrollInfo.nPos + aRTLFactor;
                    break;
                case 2 : // SB_PAGEUP
                    locPosition = aScrollInfo.nPos - (aScrollInfo.nPage * aRTLFactor);
                    break;
                case 3 : // SB_PAGEDOWN
                    locPosition = aScrollInfo.nPos + (aScrollInfo.nPage * aRTLFactor);
                    break;
                case 4 : // SB_THUMBPOSITION
                    // Thumb requests use nTrackPos, the live drag position filled in by
                    // GetScrollBarInfo, rather than the message.
                    locPosition = aScrollInfo.nTrackPos;
                    break;
                case 5 : // SB_THUMBTRACK
                    locPosition = aScrollInfo.nTrackPos;
                    break;
                case 7 : // SB_RIGHT | SB_BOTTOM
                    locPosition = aScrollInfo.nMax;
                    break;
                case 6 : // SB_LEFT | SB_TOP
                    locPosition = aScrollInfo.nMin;
                    break;
                default : // SB_ENDSCROLL 8
                    locPosition = aScrollInfo.nPos;
                    break;
            }

            // The computed position goes through Tools.GetInbound with nMin and nMax before it is
            // returned.
            return Tools.GetInbound(locPosition, aScrollInfo.nMin, aScrollInfo.nMax);
        }

        /// <summary>
        /// The new position minus the current one; in the example above, a page down from 10 to 15
        /// gives a delta of 5.
        /// </summary>
        public static Int32 GetScrollBarDelta( TScrollInfo aScrollInfo, Int32 aScrollCode, Int32 aRTLFactor )
        {
            return -aScrollInfo.nPos + GetScrollBarPosition(aScrollInfo, aScrollCode, aRTLFactor);
        }
    }
}
