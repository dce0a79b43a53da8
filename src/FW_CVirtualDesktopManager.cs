/*
 * Wraps the Windows shell's virtual desktop COM object. Creating CVirtualDesktopManager makes the
 * COM object from its class GUID, and the cast to IVirtualDesktopManager asks it for that
 * interface. VirtualDesktopManager holds this interface and exposes its three calls. Each call
 * checks the returned HRESULT and raises a .NET exception when it reports failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace DCv2
{
    //*********************************************
    //* IVirtualDesktopManager interface
    //*********************************************
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("a5cd92ff-29be-454c-8d04-d82879fb3f1b"), SuppressUnmanagedCodeSecurity]
    interface IVirtualDesktopManager
    {
        /// <summary>
        /// PreserveSig returns the HRESULT instead of throwing, so the wrapper decides. For an
        /// IUnknown interface the order of declaration sets the native method slots, so these must
        /// not be reordered.
        /// </summary>
        [PreserveSig]
        int IsWindowOnCurrentVirtualDesktop([In] IntPtr TopLevelWindow, out int OnCurrentDesktop);
        [PreserveSig]
        int GetWindowDesktopId([In] IntPtr TopLevelWindow, out Guid CurrentDesktop);
        /// <summary>
        /// LPStruct passes the Guid to native code as a pointer to the GUID.
        /// </summary>
        [PreserveSig]
        int MoveWindowToDesktop([In] IntPtr TopLevelWindow, [In, MarshalAs(UnmanagedType.LPStruct)] Guid CurrentDesktop);
    }
    //*********************************************
    //* CVirtualDesktopManager class
    //*********************************************
    [ComImport, Guid("aa509086-5ca9-4c25-8f95-589d3c07b48a")]
    class CVirtualDesktopManager
    {
    }
    //*********************************************
    //* VirtualDesktopManager class
    //*********************************************
    public class VirtualDesktopManager
    {
        private readonly IVirtualDesktopManager _manager;
        public VirtualDesktopManager()
        {
            // Creating a ComImport class starts the COM object; the cast queries for the interface
            // and throws InvalidCastException if it is not supported.
            _manager = (IVirtualDesktopManager)(new CVirtualDesktopManager());
        }
        public bool IsWindowOnCurrentVirtualDesktop(IntPtr TopLevelWindow)
        {
            int hr, result;
            hr = _manager.IsWindowOnCurrentVirtualDesktop(TopLevelWindow, out result);
            if (hr != 0)
            {
                // ThrowExceptionForHR throws only for failure codes, so a nonzero success code
                // falls through to the return.
                Marshal.ThrowExceptionForHR(hr);
            }
            // Any nonzero native flag means the window is on the current desktop.
            return result != 0;
        }
        public Guid GetWindowDesktopId(IntPtr TopLevelWindow)
        {
            int hr; Guid result;
            hr = _manager.GetWindowDesktopId(TopLevelWindow, out result);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            return result;
        }
        public void MoveWindowToDesktop(IntPtr TopLevelWindow, Guid CurrentDesktop)
        {
            int hr = _manager.MoveWindowToDesktop(TopLevelWindow, CurrentDesktop);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }
    }
}
