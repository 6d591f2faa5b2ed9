/*
 * COM interop types for an imaging component. Sink helper objects receive connection-point
 * callbacks, and where they hold delegate fields they forward each callback to the attached
 * handlers. The image-viewer event provider creates one such sink on the first handler attached
 * and advises it with the viewer's connection point. It unadvises the sink when the last handler
 * is removed or when it is disposed. The annotation collection class and interface expose extern
 * methods that the runtime routes to the COM object by dispatch id. The enum lists auto-size
 * modes.
 */
namespace BelreBex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Holds only an advise cookie and no handler fields, so nothing is forwarded through this
    /// sink.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITIFFUtilsEvents_SinkHelper : _ITIFFUtilsEvents
    {
        public int m_dwCookie;

        internal _ITIFFUtilsEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Instance handed to IConnectionPoint.Advise; the COM source calls these methods, and each one
    /// invokes the matching delegate field.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IImageViewerEvents_SinkHelper : _IImageViewerEvents
    {
        /// <summary>
        /// Public so the provider can combine and remove handlers with += and -=; a null field
        /// means no handler is attached for that event.
        /// </summary>
        public _IImageViewerEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _IImageViewerEvents_MouseUpEventHandler m_MouseUpDelegate;
        public _IImageViewerEvents_ImageLoadedEventHandler m_ImageLoadedDelegate;
        /// <summary>
        /// Cookie written by Advise and later passed to Unadvise; the provider resets it to 0 after
        /// unadvising.
        /// </summary>
        public int m_dwCookie;

        public void MouseDown(int x, int y, int imgx, int imgy)
        {
            // A callback that arrives while no handler is attached does nothing instead of
            // throwing NullReferenceException.
            if (this.m_MouseDownDelegate != null)
            {
                this.m_MouseDownDelegate(x, y, imgx, imgy);
            }
        }

        public void MouseUp(int x, int y, int imgx, int imgy)
        {
            if (this.m_MouseUpDelegate != null)
            {
                this.m_MouseUpDelegate(x, y, imgx, imgy);
            }
        }

        public void ImageLoaded()
        {
            if (this.m_ImageLoadedDelegate != null)
            {
                this.m_ImageLoadedDelegate();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates sinks.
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
    /// Joins the events of _IImageViewerEvents_Event to the viewer's connection point: one sink is
    /// advised while any handler is attached, and its delegate fields hold the combined handlers.
    /// </summary>
    internal sealed class _IImageViewerEvents_EventProvider : _IImageViewerEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Set by FindConnectionPoint in Sink and cleared in Release, so it is non-null only while
        /// a sink is advised.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        private _IImageViewerEvents_SinkHelper m_Sink;

        public _IImageViewerEvents_EventProvider(object pointContainer)
        {
            // The cast throws InvalidCastException at construction if the object does not
            // implement IConnectionPointContainer.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pointContainer;
        }

        /// <summary>
        /// Advises a sink for the first handler; later handlers share it.
        /// </summary>
        private _IImageViewerEvents_SinkHelper Sink()
        {
            if (this.m_Sink == null)
            {
                // The IID comes from the Guid attribute on _IImageViewerEvents and selects which
                // connection point the container returns.
                Guid iid = typeof(_IImageViewerEvents).GUID;
                this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out this.m_ConnectionPoint);
                _IImageViewerEvents_SinkHelper sink = new _IImageViewerEvents_SinkHelper();
                // Advise writes the cookie straight into the sink's field, so the same sink later
                // supplies it to Unadvise.
                this.m_ConnectionPoint.Advise(sink, out sink.m_dwCookie);
                // Stored only after Advise succeeds; if Advise throws, m_Sink stays null and the
                // next add tries again.
                this.m_Sink = sink;
            }
            return this.m_Sink;
        }

        /// <summary>
        /// Unadvises the sink once its last handler is gone, or always when all is true.
        /// </summary>
        private void Release(bool all)
        {
            _IImageViewerEvents_SinkHelper sink = this.m_Sink;
            // Example: with two MouseDown handlers attached, removing one leaves the delegate
            // non-null and the method returns; removing the second makes all three fields null, so
            // the sink is unadvised.
            if (sink == null || (!all && (sink.m_MouseDownDelegate != null || sink.m_MouseUpDelegate != null || sink.m_ImageLoadedDelegate != null)))
            {
                return;
            }
            this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
            sink.m_dwCookie = 0;
            // Clearing the sink means the next add advises a new one.
            this.m_Sink = null;
            this.m_ConnectionPoint = null;
        }

        public event _IImageViewerEvents_MouseDownEventHandler MouseDown
        {
            // Locking on the provider serializes add, remove and Dispose, so two threads cannot
            // each create and advise a sink.
            add { lock (this) { this.Sink().m_MouseDownDelegate += value; } }
            // Removing a handler when no sink exists does nothing.
            remove { lock (this) { if (this.m_Sink != null) { this.m_Sink.m_MouseDownDelegate -= value; this.Release(false); } } }
        }

        public event _IImageViewerEvents_MouseUpEventHandler MouseUp
        {
            add { lock (this) { this.Sink().m_MouseUpDelegate += value; } }
            remove { lock (this) { if (this.m_Sink != null) { this.m_Sink.m_MouseUpDelegate -= value; this.Release(false); } } }
        }

        public event _IImageViewerEvents_ImageLoadedEventHandler ImageLoaded
        {
            add { lock (this) { this.Sink().m_ImageLoadedDelegate += value; } }
            remove { lock (this) { if (this.m_Sink != null) { this.m_Sink.m_ImageLoadedDelegate -= value; this.Release(false); } } }
        }

        /// <summary>
        /// Unadvises even if handlers are still attached; a later add advises a new sink because
        /// m_Sink is null.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                this.Release(true);
            }
        }
    }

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
    /// The methods have no body; the runtime dispatches each call to the COM object, matching the
    /// interface members by DispId.
    /// </summary>
    [ComImport, Guid("1D0FA59D-A405-4DC5-93B4-1B3EFAEC6D4A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class AnnotationCollectionClass : IAnnotationCollection, AnnotationCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void AddLine(int x1, int y1, int x2, int y2, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void AddRectangle(int left, int top, int right, int bottom, [ComAliasName("stdole.OLE_COLOR")] uint color, int frame);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// Members take the values 0 through 4 in the order listed.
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
    /// A dual interface, so it can be called through its vtable or through IDispatch using the
    /// listed DispIds.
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
    /// Coclass interface of the annotation collection: new AnnotationCollection() creates an
    /// AnnotationCollectionClass.
    /// </summary>
    [ComImport, CoClass(typeof(AnnotationCollectionClass)), Guid("38603AD6-6584-4F0A-8BF1-1F981C005BE1")]
    public interface AnnotationCollection : IAnnotationCollection
    {
    }
}
