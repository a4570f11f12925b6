/*
 * Mirrors the Win32 OSVERSIONINFO structure as a struct nested in Window1, with fields in native
 * order so it can be marshalled.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Management;
namespace Concord
{
    public partial class Window1 : Window
    {
        public struct OSVERSIONINFO
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// ByValTStr with SizeConst 128 marshals the string as an inline 128-character buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }
    }
}
