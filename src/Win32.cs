/*
 * Each structure follows the native layout byte for byte, so the marshaller can pass it by ref to
 * UpdateLayeredWindow or EnumDisplaySettings.
 */
using System;
using System.Runtime.InteropServices;

namespace NemesisAutoUpdater
{
	// Declarations of the Windows API functions and structures that the forms call.
	internal static class Win32
	{
		/// <summary>
		/// Matches SIZE: width then height as 32-bit ints, for the layered window's size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Size
		{
			public int cx;

			public int cy;

			public Size(int cx, int cy)
			{
				this.cx = cx;
				this.cy = cy;
			}
		}

		/// <summary>
		/// Matches POINT, used for the window's screen position and for the source offset in the
		/// memory DC.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Point
		{
			public int x;

			public int y;

			public Point(int x, int y)
			{
				this.x = x;
				this.y = y;
			}
		}

		/// <summary>
		/// Pack = 1 keeps the four bytes contiguous, four bytes in total, as the native struct has
		/// them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;

			public byte BlendFlags;

			public byte SourceConstantAlpha;

			public byte AlphaFormat;
		}

		// DEVMODEA as the display functions fill it (156 bytes).
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct DEVMODE
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmDeviceName;
			public short dmSpecVersion;
			public short dmDriverVersion;
			/// <summary>
			/// EnumDisplaySettings reads dmSize to tell which layout it was given, so it must hold
			/// 156 before the call.
			/// </summary>
			public short dmSize;
			public short dmDriverExtra;
			public int dmFields;
			/// <summary>
			/// These four ints take the place of the native printer fields. That keeps later
			/// offsets right, so dmColor lands at byte 60.
			/// </summary>
			public int dmPositionX;
			public int dmPositionY;
			public int dmDisplayOrientation;
			public int dmDisplayFixedOutput;
			public short dmColor;
			public short dmDuplex;
			public short dmYResolution;
			public short dmTTOption;
			public short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmFormName;
			public short dmLogPixels;
			public int dmBitsPerPel;
			public int dmPelsWidth;
			public int dmPelsHeight;
			public int dmDisplayFlags;
			public int dmDisplayFrequency;
			public int dmICMMethod;
			public int dmICMIntent;
			public int dmMediaType;
			public int dmDitherType;
			public int dmReserved1;
			public int dmReserved2;
			public int dmPanningWidth;
			public int dmPanningHeight;
		}

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		/// <summary>
		/// With CharSet.Ansi the runtime binds to EnumDisplaySettingsA, which fills the ANSI layout
		/// above. It returns false once the mode number runs past the last mode.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Ansi)]
		public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

		/// <summary>
		/// Each GetDC is paired with ReleaseDC on the same handle, and each CreateCompatibleDC with
		/// DeleteDC.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		/// <summary>
		/// Returns the object previously selected into the DC; selecting that back before
		/// DeleteObject lets the bitmap be freed.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);
	}
}
