using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace VisioImport
{
    /// <summary>
    /// Wraps the HtmlHelp API in hhctrl.ocx for a compiled help file and a text-popup stream inside
    /// it.
    /// </summary>
    public class HHHelpClass
    {
        /*
        *  /////////////////////HtmlHelp API command codes  //////////////////////////
        *  From HtmlHelp.h
        */

        public const int HH_DISPLAY_TOPIC = 0x0000;
        /// <summary>
        /// Has the same value as HH_DISPLAY_TOPIC, so both request the same command.
        /// </summary>
        public const int HH_HELP_FINDER = 0x0000; // WinHelp equivalent

        public const int HH_DISPLAY_TOC = 0x0001; // not currently implemented
        public const int HH_DISPLAY_INDEX = 0x0002; // not currently implemented
        public const int HH_DISPLAY_SEARCH = 0x0003; // not currently implemented
        public const int HH_SET_WIN_TYPE = 0x0004;
        public const int HH_GET_WIN_TYPE = 0x0005;
        public const int HH_GET_WIN_HANDLE = 0x0006;
        public const int HH_ENUM_INFO_TYPE = 0x0007; // Get Info type name, call repeatedly to enumerate, -1 at end
        public const int HH_SET_INFO_TYPE = 0x0008; // Add Info type to filter.
        public const int HH_ADD_NAV_UI = 0x000A; // not currently implemented
        public const int HH_ADD_BUTTON = 0x000B; // not currently implemented
        public const int HH_GETBROWSER_APP = 0x000C; // not currently implemented

        public const int HH_KEYWORD_LOOKUP = 0x000D;
        public const int HH_DISPLAY_TEXT_POPUP = 0x000E; // display string resource id or text in a popup window
        public const int HH_HELP_CONTEXT = 0x000F; // display mapped numeric value in dwData
        public const int HH_TP_HELP_CONTEXTMENU = 0x0010; // text popup help, same as WinHelp HELP_CONTEXTMENU
        public const int HH_TP_HELP_WM_HELP = 0x0011; // text popup help, same as WinHelp HELP_WM_HELP
        public const int HH_CLOSE_ALL = 0x0012; // close all windows opened directly or indirectly by the caller
        public const int HH_ALINK_LOOKUP = 0x0013; // ALink version of HH_KEYWORD_LOOKUP
        public const int HH_GET_LAST_ERROR = 0x0014; // not currently implemented // See HHERROR.h
        public const int HH_ENUM_CATEGORY = 0x0015;	// Get category name, call repeatedly to enumerate, -1 at end
        public const int HH_ENUM_CATEGORY_IT = 0x0016; // Get category info type members, call repeatedly to enumerate, -1 at end
        public const int HH_RESET_IT_FILTER = 0x0017; // Clear the info type filter of all info types.
        public const int HH_SET_INCLUSIVE_FILTER = 0x0018; // set inclusive filtering method for untyped topics to be included in display
        public const int HH_SET_EXCLUSIVE_FILTER = 0x0019; // set exclusive filtering method for untyped topics to be excluded from display
        public const int HH_SET_GUID = 0x001A;// This message is no longer supported. 

        /////////////////////Flags controlling what appears in the window  //////////////////////////

        public const int HTML10HELP = 2;
        public const int HTMLFILE = 3;

        /// <summary>
        /// The filename.
        /// </summary>

        private string sHelpFileName;

        /// <summary>
        /// The name of the Compiled HTML file inside the "help" file (the CSS stream).
        /// </summary>

        private string sCSStreamName;

        /// <summary>
        /// Point and Rect mirror the native POINT and RECT: four-byte integers in declaration
        /// order, which a struct's default sequential layout keeps.
        /// </summary>
        private struct Point
        {
            public int x;
            public int y;
        }

        private struct Rect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        };

        //--------------------------------------------------------

        private struct HH_POPUP
        {
            /// <summary>
            /// Must hold the marshalled size of the structure. ShowContextHelp sets it from
            /// Marshal.SizeOf before the call.
            /// </summary>
            public int cbStruct;
            public IntPtr hinst;
            public uint idString;
            /// <summary>
            /// Strings are marshalled as wide-character pointers to match the HtmlHelpW entry
            /// point.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszText;
            public Point pt;
            public uint clrForeground;
            public uint clrBackground;
            public Rect rcMargins;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszFont;
        }

        /// <summary>
        /// All three overloads bind the same HtmlHelpW entry point. They differ only in how the
        /// last argument is passed: as a pointer, a number or a string.
        /// </summary>
        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        private static extern IntPtr HtmlHelp(IntPtr caller, string file, uint command, IntPtr data);

        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        public static extern int HtmlHelp(int caller, string file, uint command, uint data);

        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        public static extern int HtmlHelp(int caller, string file, uint command, string str);

        //--------------------------------------------------------
        public HHHelpClass(string sName, string sCSName)
        {
            sHelpFileName = sName;
            sCSStreamName = sCSName;
        }

        public string GetFileName()
        {
            return sHelpFileName;
        }

        public void ShowHelp(Control ctrl, HelpNavigator hn, object oKeyword)
        {
            // The help control shows the table of contents, as Windows Forms' Help does for a
            // .chm (Mono's Help opens no viewer).
            HtmlHelp(ctrl.Handle, sHelpFileName, HH_DISPLAY_TOC, IntPtr.Zero);
        }

        public void ShowContextHelp(uint idString, Control ctrl)
        {
            HH_POPUP popup = new HH_POPUP();
            popup.cbStruct = Marshal.SizeOf(popup);
            popup.hinst = IntPtr.Zero;
            popup.idString = idString;
            popup.pszText = String.Empty;
            IntPtr pTmp;
            Point cursor = new Point();
            System.Drawing.Point p = new System.Drawing.Point();

            // PointToScreen of (0, 0) gives the control's top-left corner in screen coordinates,
            // and the popup is anchored there.
            p = ctrl.PointToScreen(p);
            cursor.x = p.X;
            p = new System.Drawing.Point();
            p = ctrl.PointToScreen(p);
            cursor.y = p.Y;

            popup.pt = cursor;
            popup.clrForeground = 0;
            popup.clrBackground = 0;

            popup.rcMargins = new Rect();
            // A margin of 10 on every side of the popup text.
            popup.rcMargins.left = popup.rcMargins.top =
                popup.rcMargins.right = popup.rcMargins.bottom = 10;

            // The pointer overload needs the structure in unmanaged memory. The block is freshly
            // allocated, so there is no old content to delete.
            pTmp = Marshal.AllocHGlobal(Marshal.SizeOf(popup));
            Marshal.StructureToPtr(popup, pTmp, false);

            // "file::/stream" names a stream inside the compiled file, and idString selects the
            // text within that stream.
            IntPtr iResult = HtmlHelp(ctrl.Handle, sHelpFileName + "::/" + sCSStreamName, HH_DISPLAY_TEXT_POPUP,
                pTmp);
            Marshal.FreeHGlobal(pTmp);
        }
    }
}
