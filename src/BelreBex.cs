namespace BelreBex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Hidden event sink for _ITIFFUtilsEvents; the interface declares no members here, so the sink
    /// only carries the connection cookie.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITIFFUtilsEvents_SinkHelper : _ITIFFUtilsEvents
    {
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink; it is needed later to
        /// Unadvise, and 0 means the sink is not yet connected.
        /// </summary>
        public int m_dwCookie;

        internal _ITIFFUtilsEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Event sink that forwards the native viewer's connection-point callbacks to managed
    /// delegates; ClassInterfaceType.None exposes only _IImageViewerEvents to COM.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IImageViewerEvents_SinkHelper : _IImageViewerEvents
    {
        /// <summary>
        /// Each delegate field holds the combined handlers for one event; a null field means no
        /// subscriber, and the matching callback then does nothing.
        /// </summary>
        public _IImageViewerEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _IImageViewerEvents_MouseUpEventHandler m_MouseUpDelegate;
        public _IImageViewerEvents_ImageLoadedEventHandler m_ImageLoadedDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Called by the native viewer; the four integers are passed through unchanged, in the same
        /// order, to the MouseDown delegate.
        /// </summary>
        public void MouseDown(int a, int b, int c, int d)
        {
            // The null check is required because the callback can arrive while no managed handler
            // is attached; invoking a null delegate would throw back into native code.
            if (this.m_MouseDownDelegate != null)
            {
                this.m_MouseDownDelegate(a, b, c, d);
            }
        }

        public void MouseUp(int a, int b, int c, int d)
        {
            if (this.m_MouseUpDelegate != null)
            {
                this.m_MouseUpDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// Raised by the viewer with no arguments; subscribers must query the viewer for the loaded
        /// image themselves.
        /// </summary>
        public void ImageLoaded()
        {
            if (this.m_ImageLoadedDelegate != null)
            {
                this.m_ImageLoadedDelegate();
            }
        }

        /// <summary>
        /// Internal so that only the binding's own event wiring creates sinks; all fields start
        /// cleared until Advise succeeds and handlers are added.
        /// </summary>
        internal _IImageViewerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_ImageLoadedDelegate = null;
        }
    }

    /// <summary>
    /// Hidden sink for scanner events; like the TIFF sink it exposes no callbacks here and only
    /// keeps the Advise cookie.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITwainEvents_SinkHelper : _ITwainEvents
    {
        public int m_dwCookie;

        internal _ITwainEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Runtime-callable wrapper for the native annotation collection; every member is an extern
    /// call dispatched by COM, so the DispIds must stay identical to IAnnotationCollection.
    /// </summary>
    [ComImport, Guid("1D0FA59D-A405-4DC5-93B4-1B3EFAEC6D4A"), TypeLibType((short) 2), ClassInterface((short) 0)]
    public class AnnotationCollectionClass : IAnnotationCollection, AnnotationCollection
    {
        /// <summary>
        /// Color is an OLE_COLOR passed as uint; frame selects the page of a multi-page image that
        /// the line belongs to.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void AddLine(int x1, int y1, int x2, int y2, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void AddRectangle(int left, int top, int right, int bottom, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// Member order fixes the integer values sent to the native viewer (ASM_None = 0 through
    /// ASM_BestFit = 4); reordering changes behavior.
    /// </summary>
    public enum AutoSizeModeEnum
    {
        ASM_None,
        ASM_Stretch,
        ASM_FitToWidth,
        ASM_FitToHeight,
        ASM_BestFit
    }

    /// <summary>
    /// Values are passed to Binarize as 0 and 1; keep the order to match the native method codes.
    /// </summary>
    public enum BinarizationMethodEnum
    {
        BM_Simple,
        BM_ErrorDiffusion
    }

    /// <summary>
    /// Dual interface: callers may bind by vtable or by IDispatch, so both the method order and the
    /// DispIds must match the type library.
    /// </summary>
    [ComImport, Guid("C6D0552B-EC2F-4268-B870-F3A411DC856C"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IAnnotationCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void AddLine(int x1, int y1, int x2, int y2, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void AddRectangle(int left, int top, int right, int bottom, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Clear();
    }

    /// <summary>
    /// Core image interface. Methods are dispatched by DispId, not by declaration position within
    /// dispatch, so gaps in the numbering are expected.
    /// </summary>
    [ComImport, Guid("305D0862-D37B-4F2B-BFF7-282AD497721A"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IImageObject
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void LoadFromFile([MarshalAs(UnmanagedType.BStr)] string fileName, int frame);
        /// <summary>
        /// Bitmap and palette handles are passed as 32-bit ints, so this signature only carries
        /// handles that fit in 32 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)]
        void LoadFromBitmap(int hBmp, int hPalette);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        void LoadFromDIB(int hDIB);
        /// <summary>
        /// The data is passed by reference as a SAFEARRAY; dataLen gives how many bytes to read
        /// from it, and frame picks the page to decode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        void LoadFromMemFile(ref Array fileData, int dataLen, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void SaveToFileTIFF([MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void SaveToFileJPEG([MarshalAs(UnmanagedType.BStr)] string fileName, int quality);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        void SaveToFileBMP([MarshalAs(UnmanagedType.BStr)] string fileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1e)]
        void SaveToFilePNG([MarshalAs(UnmanagedType.BStr)] string fileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        void ConvertToGrayScale();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        void Flip();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        void Mirror();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        void Negative();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        void RotateRight();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        void RotateLeft();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void Rotate(float angle, InterpolationMethodEnum inMethod, OverflowMethodEnum ofMethod, bool bKeepOriginalSize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)]
        void Binarize(BinarizationMethodEnum method);
        /// <summary>
        /// Result is returned through the ref parameter rather than a return value, matching the
        /// HRESULT-returning native signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        void GetSkewAngle(ref float angle);
        /// <summary>
        /// ksize is the kernel size for the morphological filters Despeckle, Dilate and Erode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        void Despeckle(int ksize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void Dilate(int ksize);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        void Erode(int ksize);
        /// <summary>
        /// Results come back through pVal; threshold is passed straight to the native test.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void IsBlank(int threshold, ref bool pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        void ChangeBrightnessContrast(int brightness, int contrast);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        void IsGrayScale(ref bool pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x22)]
        void SetFrame(int frame);
        /// <summary>
        /// Native failures surface as COM exceptions; this call retrieves the component's text for
        /// the most recent error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x25)]
        void GetLastErrorText([MarshalAs(UnmanagedType.BStr)] ref string errorText);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x26)]
        void Save([MarshalAs(UnmanagedType.BStr)] string fileName);
        /// <summary>
        /// pBuffer is a raw address narrowed to int; stride is the byte length of one row, so a
        /// 100-pixel-wide 24-bit buffer has a stride of at least 300.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x29)]
        void LoadFromBuffer(int pBuffer, int Width, int Height, int stride, int Bpp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2a)]
        void TooLight(int threshold, ref bool pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2b)]
        void TooDark(int threshold, ref bool pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2d)]
        void IsBlankRect(int threshold, int left, int top, int right, int bottom, ref bool pVal);
        /// <summary>
        /// The cropped result is returned through Image by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2e)]
        void Crop(int left, int top, int right, int bottom, [MarshalAs(UnmanagedType.Interface)] ref BelreBex.ImageObject Image);
    }

    /// <summary>
    /// Ordered collection of pages; SaveToFileTIFF writes the items as one multi-page TIFF in
    /// collection order.
    /// </summary>
    [ComImport, Guid("EDD8D93F-CFEE-4CD2-A82E-EA8CB26E409E"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IImageObjectCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Add([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void Remove([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void RemoveAt(int index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void Insert(int index, [MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void SaveToFileTIFF([MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("77E33D44-5387-4EB9-AA11-2E193D63999C")]
    public interface IImageViewer
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void ResetPages();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void ZoomIn();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        void ZoomOut();
    }

    /// <summary>
    /// License interface. The out strings are BSTRs filled in by the native side through ref
    /// parameters.
    /// </summary>
    [ComImport, Guid("802E706A-DA7C-4BA8-8A49-B30EB90FE8A7"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ILicManager
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void AddLicenseKey([MarshalAs(UnmanagedType.BStr)] string licenseKey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void ActivateLicenseOnline([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string errorMessage);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void GetActivationLink([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string activationLink);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void SetActivationCode([MarshalAs(UnmanagedType.BStr)] string ActivationCode);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("66E408AF-3D0F-41A8-BA4E-0EEDE82ACE94")]
    public interface ITIFFUtils
    {
        /// <summary>
        /// Splits the source at pageNumber into two destination files.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void SplitByPage([MarshalAs(UnmanagedType.BStr)] string sourceFileName, int pageNumber, [MarshalAs(UnmanagedType.BStr)] string destFileName1, [MarshalAs(UnmanagedType.BStr)] string destFileName2);
        /// <summary>
        /// pageSequenceStr and nameTemplate are passed to the native component as given; this
        /// binding does not parse them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void SplitByPages([MarshalAs(UnmanagedType.BStr)] string sourceFileName, [MarshalAs(UnmanagedType.BStr)] string nameTemplate, [MarshalAs(UnmanagedType.BStr)] string pageSequenceStr);
        /// <summary>
        /// portionSize is the number of pages per output file.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void SplitToPortions([MarshalAs(UnmanagedType.BStr)] string sourceFileName, [MarshalAs(UnmanagedType.BStr)] string nameTemplate, int portionSize);
        /// <summary>
        /// Combines fileName with otherFileName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void Merge([MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.BStr)] string otherFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void DeletePage([MarshalAs(UnmanagedType.BStr)] string fileName, int pageNumber);
    }

    [ComImport, Guid("502F44F6-FADA-42AD-8E94-58DBC0B45A30"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ITwain
    {
        /// <summary>
        /// Starts scanner acquisition; any results are delivered through the _ITwainEvents
        /// connection point, not through a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Acquire();
    }
}
