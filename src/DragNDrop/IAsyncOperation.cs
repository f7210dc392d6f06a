/*
 * Declares a COM interface, bound by its fixed GUID, through which managed code can ask an object
 * whether an operation such as a drag-and-drop transfer runs asynchronously, and report its start
 * and end.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DragNDrop
{
    /// <summary>
    /// Methods are bound by vtable position under IUnknown, so their order here must not change.
    /// </summary>
    [ComImport,
        Guid("3D8B0590-F691-11d2-8EA9-006097DF5BD4"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    // IAsyncOperation interface taken from
    // http://msdn.microsoft.com/en-us/library/bb775758(VS.85).aspx
    interface IAsyncOperation
    {
        /// <summary>
        /// Int flags act as Win32 BOOL values, with nonzero meaning true.
        /// </summary>
        void SetAsyncMode([In] int fDoOpAsync);
        void GetAsyncMode(out int pfIsOpAsync);
        void StartOperation([In] IBindCtx pbcReserved);
        void InOperation(out int pfInAsyncOp);
        void EndOperation(
            [In] int hResult,
            [In] IBindCtx pbcReserved,
            [In] uint dwEffects);
    }

}
