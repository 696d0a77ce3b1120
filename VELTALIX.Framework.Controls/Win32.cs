/*
 * Declares sequential-layout structs shaped after the Win32 WINDOWPOS, RECT and NCCALCSIZE_PARAMS
 * types for use in window messages.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// Field order and types must stay as declared, because sequential layout fixes each field's
    /// memory offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NCCALCSIZE_PARAMS
    {
        public RECT rgc;



        public WINDOWPOS wndpos;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
