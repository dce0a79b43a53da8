// Stand-in for the vendor's CS_CommonAPI helpers that DCv2 calls: byte compare and text,
// the log, the registry, the screen-size transfer, the platform enum, and the two classes
// that DCv2 only names with "using static".
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace CS_CommonAPI
{
    public enum Enum_Platform
    {
        TGL,
        Intel_gaming,
        VS
    }

    public static class C_API
    {
        /// <summary>
        /// Compares length bytes of a and b from offset: 0 when equal, non-zero when they differ
        /// or either array is too short.
        /// </summary>
        public static int CompareBytes(byte[] a, byte[] b, int offset, int length)
        {
            if (a.Length < offset + length || b.Length < offset + length)
                return -1;
            for (int i = offset; i < offset + length; i++)
            {
                if (a[i] != b[i])
                    return a[i] - b[i];
            }
            return 0;
        }

        public static string BytesToStr(byte[] bytes)
        {
            return BitConverter.ToString(bytes);
        }
    }

    public static class C_Log
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends a time-stamped line to CS_CommonAPI.log beside the program.
        /// </summary>
        public static void Print(string text)
        {
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CS_CommonAPI.log"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff ") + text + Environment.NewLine);
            }
        }
    }

    public static class C_Registry
    {
        /// <summary>
        /// Reads a value under HKLM: a path starting with SOFTWARE is taken as it is, any other
        /// path lies under the product's own key. "" when the key or value is absent.
        /// </summary>
        public static string GetKeyValue(string path, string name)
        {
            if (!path.StartsWith("SOFTWARE\\", StringComparison.OrdinalIgnoreCase))
                path = "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\" + path;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                return key == null ? "" : Convert.ToString(key.GetValue(name, ""));
            }
        }
    }

    public static class C_ScreenView
    {
        public static double ActualWidth { get { return SystemParameters.WorkArea.Width; } }
        public static double ActualHeight { get { return SystemParameters.WorkArea.Height; } }

        /// <summary>
        /// Sizes the window to its design size, scaled down to fit the work area.
        /// </summary>
        public static void TransferWindowSize(Window window, double width, double height)
        {
            double scale = Math.Min(1.0, Math.Min(ActualWidth / width, ActualHeight / height));
            window.Width = width * scale;
            window.Height = height * scale;
        }

        /// <summary>
        /// Places the window at x, y from the work area's top left corner.
        /// </summary>
        public static void TransferWindowPostion(Window window, double x, double y)
        {
            window.Left = SystemParameters.WorkArea.Left + x;
            window.Top = SystemParameters.WorkArea.Top + y;
        }
    }

    public static class C_Register
    {
    }

    public static class C_OSDLog_Control
    {
    }
}
