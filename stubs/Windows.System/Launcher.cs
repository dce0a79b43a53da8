// Stand-in for the WinRT Windows.System.Launcher of the Windows SDK contracts, which no
// package registry serves here: LaunchUriAsync hands the URI to the shell and is true when
// the shell opened it.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Windows.System
{
    public static class Launcher
    {
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true }))
                    {
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
    }
}
