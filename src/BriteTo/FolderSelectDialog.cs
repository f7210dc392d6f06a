/*
 * Shows the Windows folder picker: the shell's file-open dialog in pick-folders mode, reached
 * through COM interop.
 */
using System;
using System.Runtime.InteropServices;

namespace BriteTo.Windows
{
    /// <summary>
    /// Lets the user choose one folder, or several when MultiSelect is set.
    /// </summary>
    public class FolderSelectDialog
    {
        /// <summary>
        /// Option bits ORed into the dialog's own options: pick folders rather than files, accept
        /// only file-system folders, and allow several picks when MultiSelect is set.
        /// </summary>
        private const uint FOS_PICKFOLDERS = 0x20;
        private const uint FOS_FORCEFILESYSTEM = 0x40;
        private const uint FOS_ALLOWMULTISELECT = 0x200;
        /// <summary>
        /// Asks GetDisplayName for each chosen item's full file-system path rather than its shown
        /// name.
        /// </summary>
        private const uint SIGDN_FILESYSPATH = 0x80058000;
        /// <summary>
        /// The HRESULT that Show returns when the user cancels; unchecked because the value is
        /// above int.MaxValue.
        /// </summary>
        private const int ERROR_CANCELLED = unchecked((int)0x800704C7);

        public string Title { get; set; }

        public bool MultiSelect { get; set; }

        /// <summary>
        /// The first chosen folder.
        /// </summary>
        public string FileName
        {
            // Only valid after ShowDialog has returned true; before that FileNames is null, and
            // after a cancel it keeps the previous result.
            get { return FileNames[0]; }
        }

        /// <summary>
        /// The chosen folders; set when ShowDialog returns true.
        /// </summary>
        public string[] FileNames { get; private set; }

        /// <summary>
        /// Shows the picker over the window owner (or none for IntPtr.Zero); false when the user cancels.
        /// </summary>
        public bool ShowDialog(IntPtr owner)
        {
            // Creating the ComImport class makes the COM object, and the cast queries it for
            // IFileOpenDialog.
            IFileOpenDialog dialog = (IFileOpenDialog)new FileOpenDialog();
            uint options;
            // The current options are read first so that the ORs below add to the defaults instead
            // of replacing them.
            dialog.GetOptions(out options);
            options |= FOS_PICKFOLDERS | FOS_FORCEFILESYSTEM;
            if (MultiSelect)
            {
                options |= FOS_ALLOWMULTISELECT;
            }
            dialog.SetOptions(options);
            if (Title != null)
            {
                dialog.SetTitle(Title);
            }
            // Show keeps its HRESULT, so a cancel can be told apart from a failure before anything
            // throws.
            int hr = dialog.Show(owner);
            if (hr == ERROR_CANCELLED)
            {
                return false;
            }
            // Throws for any other failure HRESULT and does nothing for a success code, so the
            // results are read only after a successful Show.
            Marshal.ThrowExceptionForHR(hr);

            IShellItemArray results;
            dialog.GetResults(out results);
            uint count;
            results.GetCount(out count);
            // One slot per chosen item; without MultiSelect the count is one.
            FileNames = new string[count];
            for (uint i = 0; i < count; i++)
            {
                IShellItem item;
                results.GetItemAt(i, out item);
                // The out argument writes each path straight into its slot of FileNames.
                item.GetDisplayName(SIGDN_FILESYSPATH, out FileNames[i]);
            }
            return true;
        }
    }

    [ComImport,
        Guid("DC1C5A9C-E88A-4DDE-A5A1-60F82A20AEF7")]
    // The shell's FileOpenDialog coclass; creating it calls CoCreateInstance.
    class FileOpenDialog
    {
    }

    /// <summary>
    /// COM calls go by slot position, so these methods must keep this exact order and none may be
    /// removed, even unused ones; Show comes first because it belongs to the base interface.
    /// </summary>
    [ComImport,
        Guid("D57C7288-D4AD-4768-BE02-9D969532D960"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    // IFileOpenDialog interface, with the IModalWindow and IFileDialog methods before its own,
    // up to GetResults; see https://learn.microsoft.com/windows/win32/api/shobjidl_core/nn-shobjidl_core-ifileopendialog
    interface IFileOpenDialog
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as the int result instead of turning a failure into an
        /// exception.
        /// </summary>
        [PreserveSig]
        int Show([In] IntPtr hwndOwner);
        void SetFileTypes([In] uint cFileTypes, [In] IntPtr rgFilterSpec);
        void SetFileTypeIndex([In] uint iFileType);
        void GetFileTypeIndex(out uint piFileType);
        void Advise([In] IntPtr pfde, out uint pdwCookie);
        void Unadvise([In] uint dwCookie);
        void SetOptions([In] uint fos);
        void GetOptions(out uint pfos);
        void SetDefaultFolder([In] IShellItem psi);
        void SetFolder([In] IShellItem psi);
        void GetFolder(out IShellItem ppsi);
        void GetCurrentSelection(out IShellItem ppsi);
        void SetFileName([In, MarshalAs(UnmanagedType.LPWStr)] string pszName);
        void GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string pszName);
        void SetTitle([In, MarshalAs(UnmanagedType.LPWStr)] string pszTitle);
        void SetOkButtonLabel([In, MarshalAs(UnmanagedType.LPWStr)] string pszText);
        void SetFileNameLabel([In, MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
        void GetResult(out IShellItem ppsi);
        void AddPlace([In] IShellItem psi, [In] int fdap);
        void SetDefaultExtension([In, MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);
        void Close([In] int hr);
        void SetClientGuid([In] ref Guid guid);
        void ClearClientData();
        void SetFilter([In] IntPtr pFilter);
        void GetResults(out IShellItemArray ppenum);
    }

    [ComImport,
        Guid("B63EA76D-1F85-456F-A19C-48159EFA858B"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    // IShellItemArray interface, up to GetItemAt
    interface IShellItemArray
    {
        /// <summary>
        /// As in IFileOpenDialog, the position of each method counts; GetCount and GetItemAt work
        /// only because the four methods before them hold their places.
        /// </summary>
        void BindToHandler([In] IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppvOut);
        void GetPropertyStore([In] int flags, [In] ref Guid riid, out IntPtr ppv);
        void GetPropertyDescriptionList([In] IntPtr keyType, [In] ref Guid riid, out IntPtr ppv);
        void GetAttributes([In] int attribFlags, [In] uint sfgaoMask, out uint psfgaoAttribs);
        void GetCount(out uint pdwNumItems);
        void GetItemAt([In] uint dwIndex, out IShellItem ppsi);
    }

    [ComImport,
        Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    // IShellItem interface, up to GetDisplayName
    interface IShellItem
    {
        /// <summary>
        /// Only the first three methods are declared; any method added later must go after
        /// GetDisplayName to keep the positions right.
        /// </summary>
        void BindToHandler([In] IntPtr pbc, [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppv);
        void GetParent(out IShellItem ppsi);
        void GetDisplayName([In] uint sigdnName, [MarshalAs(UnmanagedType.LPWStr)] out string ppszName);
    }
}
