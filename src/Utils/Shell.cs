using System;
using System.Diagnostics;

namespace DalvaRia.Sidebar.Utils
{
    internal static class Shell
    {
        /// <summary>
        /// Opens a web address or a document as the desktop does. Windows' shell opens it itself;
        /// Mono on Linux no longer hands these to the desktop (it looks for a program of that
        /// name), so xdg-open gets them there.
        /// </summary>
        internal static void Open(string target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(target);
            else
                Process.Start("xdg-open", "\"" + target + "\"");
        }
    }
}
