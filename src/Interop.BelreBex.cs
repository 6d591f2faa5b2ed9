namespace BelreBex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Интерфейс внутреннего события _IImageViewerEvents
    /// </summary>
    [ComImport()]
    [Guid("5055B371-3B77-4BFB-BCA4-676A0C73892D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IImageViewerEvents
    {
        
        /// <summary>
        /// Метод вызывается при нажатии кнопки мыши
        /// </summary>
        /// <param name="x">
        /// Координата X указателя мыши относительно окна отображения
        /// </param>
        /// <param name="y">
        /// Координата Y указателя мыши относительно окна отображения
        /// </param>
        /// <param name="imgx">
        /// Координата X указателя мыши относительно изображения
        /// </param>
        /// <param name="imgy">
        /// Координата Y указателя мыши относительно изображения
        /// </param>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseDown([In] int x, [In] int y, [In] int imgx, [In] int imgy);
        
        /// <summary>
        /// Метод вызывается при отпускании кнопки мыши
        /// </summary>
        /// <param name="x">
        /// Координата X указателя мыши относительно окна отображения
        /// </param>
        /// <param name="y">
        /// Координата Y указателя мыши относительно окна отображения
        /// </param>
        /// <param name="imgx">
        /// Координата X указателя мыши относительно изображения
        /// </param>
        /// <param name="imgy">
        /// Координата Y указателя мыши относительно изображения
        /// </param>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseUp([In] int x, [In] int y, [In] int imgx, [In] int imgy);
        
        /// <summary>
        /// Метод вызывается при загрузке изображения
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageLoaded();
    }
    
    /// <summary>
    /// Делегат метода вызова события ImageLoaded
    /// </summary>
    [ComVisible(false)]
    public delegate void _IImageViewerEvents_ImageLoadedEventHandler();
    
    /// <summary>
    /// Делегат метода вызова события MouseDown
    /// </summary>
    [ComVisible(false)]
    public delegate void _IImageViewerEvents_MouseDownEventHandler(
        [In] int x, 
        [In] int y, 
        [In] int imgx, 
        [In] int imgy);
    
    /// <summary>
    /// Делегат метода вызова события MouseUp
    /// </summary>
    [ComVisible(false)]
    public delegate void _IImageViewerEvents_MouseUpEventHandler(
        [In] int x, 
        [In] int y, 
        [In] int imgx, 
        [In] int imgy);
    
    /// <summary>
    /// Events of _IImageViewerEvents; the provider joins them to the viewer's connection point
    /// </summary>
    [ComEventInterface(typeof(_IImageViewerEvents), typeof(_IImageViewerEvents_EventProvider))]
    [ComVisible(false)]
    public interface _IImageViewerEvents_Event
    {
        
        event _IImageViewerEvents_MouseDownEventHandler MouseDown;
        
        event _IImageViewerEvents_MouseUpEventHandler MouseUp;
        
        event _IImageViewerEvents_ImageLoadedEventHandler ImageLoaded;
    }
    
    /// <summary>
    /// Source interface of TIFFUtils; it declares no members here
    /// </summary>
    [ComImport()]
    [Guid("9C7BF584-023C-4B77-A25B-775E4E206C63")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ITIFFUtilsEvents
    {
    }
    
    /// <summary>
    /// Events of _ITIFFUtilsEvents: none
    /// </summary>
    [ComVisible(false)]
    public interface _ITIFFUtilsEvents_Event
    {
    }
    
    /// <summary>
    /// Source interface of Twain; it declares no members here
    /// </summary>
    [ComImport()]
    [Guid("F7F59523-81A3-474A-8AA4-E6EE4D6A6704")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ITwainEvents
    {
    }
    
    /// <summary>
    /// Events of _ITwainEvents: none
    /// </summary>
    [ComVisible(false)]
    public interface _ITwainEvents_Event
    {
    }
    
    /// <summary>
    /// Метод интерполяции изображения
    /// </summary>
    public enum InterpolationMethodEnum
    {
        
        /// <summary>
        /// Numbering starts at 1, not 0, so a zero value of this enum names no method. Any new
        /// entry must use the number the component expects, not simply the next free one.
        /// </summary>
        IM_NEAREST_NEIGHBOUR = 1,
        
        IM_BILINEAR = 2,
        
        IM_BSPLINE = 3,
        
        IM_BICUBIC = 4,
        
        IM_BICUBIC2 = 5,
        
        IM_LANCZOS = 6,
        
        IM_BOX = 7,
        
        IM_HERMITE = 8,
        
        IM_HAMMING = 9,
        
        IM_SINC = 10,
        
        IM_BLACKMAN = 11,
        
        IM_BESSEL = 12,
        
        IM_GAUSSIAN = 13,
        
        IM_QUADRATIC = 14,
        
        IM_MITCHELL = 15,
        
        IM_CATROM = 16,
    }
    
    /// <summary>
    /// Метод применения заливок при выходе за границы изображения
    /// </summary>
    public enum OverflowMethodEnum
    {
        
        /// <summary>
        /// Also starts at 1. The default zero of an uninitialized field is not one of these members
        /// and would reach Rotate unchanged.
        /// </summary>
        OM_COLOR = 1,
        
        OM_BACKGROUND = 2,
        
        OM_TRANSPARENT = 3,
        
        OM_WRAP = 4,
        
        OM_REPEAT = 5,
        
        OM_MIRROR = 6,
    }
    
    /// <summary>
    /// Метод компрессии изображения
    /// </summary>
    public enum TIFFCompressionEnum
    {
        
        /// <summary>
        /// Each value is passed to SaveToFileTIFF as-is. Renumbering any entry would make the
        /// component write a different compression than the one named.
        /// </summary>
        TIFFC_Unknown = 0,
        
        /// <summary>
        /// The values 1 to 7 follow the TIFF Compression tag numbering. Do not reorder them or fill
        /// the gap before PACKBITS.
        /// </summary>
        TIFFC_None = 1,
        
        TIFFC_CCITTRLE = 2,
        
        TIFFC_CCITTFAX3 = 3,
        
        TIFFC_CCITTFAX4 = 4,
        
        TIFFC_LZW = 5,
        
        TIFFC_OJPEG = 6,
        
        TIFFC_JPEG = 7,
        
        /// <summary>
        /// 32773 is the PackBits value of the TIFF Compression tag, as 1 to 7 are for the entries
        /// above. The value crosses to the component unchanged, so it must keep this exact number,
        /// not the next one in sequence.
        /// </summary>
        TIFFC_PACKBITS = 32773,
    }
    
    /// <summary>
    /// Методы бинаризации
    /// </summary>
    public enum BinarizationMethodEnum
    {
        
        /// <summary>
        /// Starts at 1, and values are sent to Binarize unchanged. Keep the numbers fixed when
        /// adding or reordering entries.
        /// </summary>
        BM_FIXED_THRESHOLD = 1,
        
        BM_OTSU_THRESHOLD = 2,
        
        BM_ISOData_THRESHOLD = 3,

        BM_TRIANGLE_THRESHOLD = 4,
        
        BM_MOMENT_PRESERVING_THRESHOLD = 5,

        BM_MAX_LIKELIHOOD_THRESHOLD = 6,

        BM_INTERMEANS_THRESHOLD = 7,
    }

    /// <summary>
    /// Класс GraphicsLib.ImageObject
    /// </summary>
    [ComImport()]
    [CoClass(typeof(ImageObjectClass))]
    [Guid("FB592E29-EF46-4BBA-A15C-8249ECD70AE9")]
    public interface ImageObject : IImageObject
    {
    }
    
    /// <summary>
    /// Класс GraphicsLib.ImageViewer
    /// </summary>
    [ComImport()]
    [CoClass(typeof(ImageViewerClass))]
    [Guid("19DF1950-F74D-4834-BAC7-8972BD5A9EF4")]
    public interface ImageViewer : IImageViewer, _IImageViewerEvents_Event
    {
    }

    /// <summary>
    /// Класс GraphicsLib.ImageObject
    /// </summary>
    [ComImport()]
    [Guid("FB592E29-EF46-4BBA-A15C-8249ECD70AE9")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageObjectClass : IImageObject, ImageObject
    {
        
        /// <summary>
        /// The interface is dispatched through IDispatch, so calls are routed by DispId, not by the
        /// order of members. Each DispId here must equal the one on the same method in
        /// IImageObject.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFromFile(
            [MarshalAs(UnmanagedType.BStr)] string fileName, int frame);
        
        /// <summary>
        /// Per the interface comment, hBmp is the value from Bitmap.GetHbitmap and hPalette is
        /// zero.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFromBitmap(int hBmp, int hPalette);
        
        /// <summary>
        /// hDIB is a memory handle passed as a plain int and is not owned or freed by this wrapper.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFromDIB(int hDIB);
        
        /// <summary>
        /// The data travels as a SAFEARRAY by reference, so the component receives the array
        /// descriptor rather than a copied buffer. dataLen is passed separately from the array's
        /// own length and should not exceed it.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFromMemFile(
            ref Array fileData, int dataLen, int frame);
        
        /// <summary>
        /// compression is one of the TIFFCompressionEnum values. Passing an integer cast that is
        /// not a member still crosses the boundary unchecked.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveToFileTIFF(
            [MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
        
        /// <summary>
        /// quality is documented on the interface as 1 to 100. Nothing on this side clamps it.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveToFileJPEG(
            [MarshalAs(UnmanagedType.BStr)] string fileName, int quality);
        
        /// <summary>
        /// Unlike SaveToFileTIFF and SaveToFileJPEG, no format option is passed.
        /// </summary>
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveToFileBMP(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// Like SaveToFileBMP, it takes only the file name.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveToFilePNG(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// Changes this object's image in place. No new object is returned.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ConvertToGrayScale();
        
        /// <summary>
        /// Works in place, vertically, per the interface comment.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Flip();
        
        /// <summary>
        /// Works in place, horizontally, per the interface comment.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Mirror();
        
        /// <summary>
        /// Inverts the image in place.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Negative();
        
        /// <summary>
        /// Turns the image 90 degrees clockwise in place.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateRight();

        /// <summary>
        /// Turns the image 90 degrees counter-clockwise in place.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RotateLeft();
        
        /// <summary>
        /// angle is in degrees, and inMethod and ofMethod are the enums above. bKeepOriginalSize
        /// chooses between the original canvas and one that fits the rotated image.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Rotate(
            float angle, InterpolationMethodEnum inMethod, OverflowMethodEnum ofMethod, bool bKeepOriginalSize);
        
        /// <summary>
        /// method is one of the BinarizationMethodEnum values and is sent unchanged.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Binarize(BinarizationMethodEnum method);
        
        /// <summary>
        /// The angle comes back through the ref argument, not a return value. The caller must pass
        /// a variable, and its prior value is overwritten.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetSkewAngle(ref float angle);
        
        /// <summary>
        /// ksize is the kernel size sent to the component unchanged.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Despeckle(int ksize);
        
        /// <summary>
        /// ksize is passed unchanged, as for Despeckle.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Dilate(int ksize);
        
        /// <summary>
        /// ksize is passed unchanged, as for Dilate.
        /// </summary>
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Erode(int ksize);
        
        /// <summary>
        /// The answer is written into pVal by reference. Its value before the call carries no
        /// meaning once the call returns.
        /// </summary>
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsBlank(int threshold, ref bool pVal);
        
        /// <summary>
        /// Both values are passed unchanged, and no range is enforced here.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ChangeBrightnessContrast(int brightness, int contrast);
        
        /// <summary>
        /// The result is returned through pVal as with IsBlank. Only the value after the call is
        /// meaningful.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsGrayScale(ref bool pVal);
        
        /// <summary>
        /// Задать текущую страницу
        /// </summary>
        /// <param name="frame">
        /// Страница. Отсчет с 0.
        /// </param>
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetFrame(int frame);
        
        /// <summary>
        /// The message is returned through the ref string. Call it right after a failing operation,
        /// before another call to the same object.
        /// </summary>
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLastErrorText(
            [MarshalAs(UnmanagedType.BStr)] ref string errorText);
        
        /// <summary>
        /// Only a file name is given, with no format or compression argument.
        /// </summary>
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Save(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// The buffer address and the geometry are plain ints. stride is the byte length of one row
        /// and may exceed Width times bytes per pixel because of padding.
        /// </summary>
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void LoadFromBuffer(int pBuffer, int Width, int Height, int stride, int Bpp);
        
        /// <summary>
        /// The result comes back through pVal, and threshold is passed straight to the component.
        /// </summary>
        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TooLight(int threshold, ref bool pVal);
        
        /// <summary>
        /// Mirrors TooLight, with the result in pVal.
        /// </summary>
        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void TooDark(int threshold, ref bool pVal);
        
        /// <summary>
        /// left, top, right and bottom bound the region tested, and the answer comes back in pVal
        /// as with IsBlank.
        /// </summary>
        [DispId(45)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void IsBlankRect(int threshold, int left, int top, int right, int bottom, ref bool pVal);
        
        /// <summary>
        /// Image is passed by reference as a COM interface, so the component can hand back an
        /// object in it. Read the variable after the call rather than keeping the one passed in.
        /// </summary>
        [DispId(46)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Crop(int left, int top, int right, int bottom, [MarshalAs(UnmanagedType.Interface)] ref ImageObject Image);
    }
    
    /// <summary>
    /// Класс GraphicsLib.IImageObject
    /// Core image interface.
    /// </summary>
    [ComImport()]
    [Guid("C5F588C4-4D3D-4C6D-B033-6AB5E684E7E2")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IImageObject
    {
        
        /// <summary>
        /// Загрузить изображение из файла (метод недоступен в trial-версии)
        /// </summary>
        /// <param name="fileName">
        /// Имя загружаемого файла
        /// </param>
        /// <param name="frame">
        /// Номер страницы. Отсчет с 0.
        /// </param>
        [DispId(5)]
        void LoadFromFile([MarshalAs(UnmanagedType.BStr)] string fileName, int frame);
        
        /// <summary>
        /// Загрузить из объекта GDI+ Bitmap (недоступна в OCX)
        /// Bitmap and palette handles are passed as 32-bit ints, so this signature only carries
        /// handles that fit in 32 bits.
        /// </summary>
        /// <param name="hBmp">
        /// Значение Bitmap.GetHbitmap()
        /// </param>
        /// <param name="hPalette">
        /// Нулевое значение
        /// </param>
        [DispId(17)]
        void LoadFromBitmap(int hBmp, int hPalette);
        
        /// <summary>
        /// Загрузить из GlobalAlloc MemptyArray.Ptr
        /// </summary>
        /// <param name="hDIB">
        /// Результат выполнения MemptyArray.Ptr
        /// </param>
        [DispId(18)]
        void LoadFromDIB(int hDIB);

        /// <summary>
        /// Загрузить из памяти (массива данных)
        /// The data is passed by reference as a SAFEARRAY; dataLen gives how many bytes to read
        /// from it, and frame picks the page to decode.
        /// </summary>
        /// <param name="fileData">
        /// Массив данных в памяти
        /// </param>
        /// <param name="dataLen">
        /// Длина массива
        /// </param>
        /// <param name="frame">
        /// Номер страницы. Отсчет с 0.
        /// </param>
        [DispId(19)]
        void LoadFromMemFile(
            [MarshalAs(UnmanagedType.SafeArray)] ref Array fileData, int dataLen, int frame);

        /// <summary>
        /// Сохранить в файл TIFF
        /// </summary>
        /// <param name="fileName">
        /// Имя сохраняемого файла
        /// </param>
        /// <param name="compression">
        /// Метод компрессии
        /// из перечисления
        /// <see cref="BelreBex.TIFFCompressionEnum">
        /// TIFFCompressionEnum
        /// </see>
        /// </param>
        [DispId(7)]
        void SaveToFileTIFF(
            [MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
        
        /// <summary>
        /// Сохранить в файл JPEG
        /// </summary>
        /// <param name="fileName">
        /// Имя сохраняемого файла
        /// </param>
        /// <param name="quality">
        /// Качество изображения [1-100]
        /// </param>
        [DispId(8)]
        void SaveToFileJPEG(
            [MarshalAs(UnmanagedType.BStr)] string fileName, int quality);
        
        /// <summary>
        /// DispIds 29 and 30 sit apart from the other save methods. The number, not the position,
        /// is what binds the call.
        /// </summary>
        [DispId(29)]
        void SaveToFileBMP(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// Must keep DispId 30, matching the class.
        /// </summary>
        [DispId(30)]
        void SaveToFilePNG(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// Преобразовать изображение в полутоновое
        /// </summary>
        [DispId(10)]
        void ConvertToGrayScale();
        
        /// <summary>
        /// Отразить изображение вертикально
        /// </summary>
        [DispId(11)]
        void Flip();
        
        /// <summary>
        /// Отразить изображение горизонтально
        /// </summary>
        [DispId(12)]
        void Mirror();
        
        /// <summary>
        /// Накинуть на изображение негатив
        /// </summary>
        [DispId(13)]
        void Negative();
        
        /// <summary>
        /// Повернуть изображение вправо на 90 градусов
        /// </summary>
        [DispId(14)]
        void RotateRight();
        
        /// <summary>
        /// Повернуть изображение влево на 90 градусов
        /// </summary>
        [DispId(15)]
        void RotateLeft();
        
        /// <summary>
        /// Произвольный поворот изображения
        /// </summary>
        /// <param name="angle">
        /// Угол поворота в градусах
        /// </param>
        /// <param name="inMethod">
        /// Метод интерполяции
        /// из перечисления
        /// <see cref="BelreBex.InterpolationMethodEnum">
        /// InterpolationMethodEnum
        /// </see>
        /// </param>
        /// <param name="ofMethod">
        /// Метод снаружи
        /// из перечисления
        /// <see cref="BelreBex.OverflowMethodEnum">
        /// OverflowMethodEnum
        /// </see>
        /// </param>
        /// <param name="bKeepOriginalSize">
        /// Сохранить исходный размер?
        /// </param>
        [DispId(16)]
        void Rotate(float angle, InterpolationMethodEnum inMethod, OverflowMethodEnum ofMethod, bool bKeepOriginalSize);
        
        /// <summary>
        /// DispId 20 binds this call and matches the class.
        /// </summary>
        [DispId(20)]
        void Binarize(BinarizationMethodEnum method);
        
        /// <summary>
        /// The angle is returned through the ref argument.
        /// This matches the HRESULT-returning native signature.
        /// </summary>
        [DispId(21)]
        void GetSkewAngle(ref float angle);
        
        /// <summary>
        /// ksize goes to the component as-is.
        /// ksize is the kernel size for the morphological filters Despeckle, Dilate and Erode.
        /// </summary>
        [DispId(22)]
        void Despeckle(int ksize);
        
        /// <summary>
        /// ksize goes to the component as-is.
        /// </summary>
        [DispId(23)]
        void Dilate(int ksize);
        
        /// <summary>
        /// ksize goes to the component as-is.
        /// </summary>
        [DispId(24)]
        void Erode(int ksize);
        
        /// <summary>
        /// The result is returned through pVal.
        /// threshold is passed straight to the native test.
        /// </summary>
        [DispId(25)]
        void IsBlank(int threshold, ref bool pVal);
        
        /// <summary>
        /// Brightness and contrast are sent without a range check.
        /// </summary>
        [DispId(26)]
        void ChangeBrightnessContrast(int brightness, int contrast);
        
        /// <summary>
        /// The result is returned through pVal.
        /// </summary>
        [DispId(27)]
        void IsGrayScale(ref bool pVal);
        
        /// <summary>
        /// Задать текущую страницу
        /// </summary>
        /// <param name="frame">
        /// Страница. Отсчет с 0.
        /// </param>
        [DispId(34)]
        void SetFrame(int frame);
        
        /// <summary>
        /// Возвращает последнюю ошибку
        /// Native failures surface as COM exceptions; this call retrieves the component's text for
        /// the most recent error.
        /// </summary>
        /// <param name="errorText">
        /// Сообщение об ошибке
        /// </param>
        [DispId(37)]
        void GetLastErrorText(
            [MarshalAs(UnmanagedType.BStr)] ref string errorText);
        
        /// <summary>
        /// Takes only a file name.
        /// </summary>
        [DispId(38)]
        void Save(
            [MarshalAs(UnmanagedType.BStr)] string fileName);
        
        /// <summary>
        /// pBuffer is an address carried in an int. stride counts bytes per row, including padding.
        /// So a 100-pixel-wide 24-bit buffer has a stride of at least 300.
        /// </summary>
        [DispId(41)]
        void LoadFromBuffer(int pBuffer, int Width, int Height, int stride, int Bpp);
        
        /// <summary>
        /// The result is returned through pVal.
        /// </summary>
        [DispId(42)]
        void TooLight(int threshold, ref bool pVal);
        
        /// <summary>
        /// The result is returned through pVal.
        /// </summary>
        [DispId(43)]
        void TooDark(int threshold, ref bool pVal);
        
        /// <summary>
        /// The result for the given rectangle is returned through pVal.
        /// </summary>
        [DispId(45)]
        void IsBlankRect(int threshold, int left, int top, int right, int bottom, ref bool pVal);
        
        /// <summary>
        /// Обрезать изображение по координатам
        /// </summary>
        /// <param name="left">
        /// Левая граница
        /// </param>
        /// <param name="top">
        /// Верхняя граница
        /// </param>
        /// <param name="right">
        /// Правая граница
        /// </param>
        /// <param name="bottom">
        /// Нижняя граница
        /// </param>
        /// <param name="Image">
        /// The cropped result is returned through Image by reference.
        /// </param>
        [DispId(46)]
        void Crop(int left, int top, int right, int bottom, [MarshalAs(UnmanagedType.Interface)] ref ImageObject Image);
    }
    
    /// <summary>
    /// Класс GraphicsLib.ImageViewer
    /// </summary>
    [ComImport()]
    [Guid("4E656F47-A8F5-464A-90B2-D1825CC98BDE")]
    [TypeLibType(TypeLibTypeFlags.FAggregatable | TypeLibTypeFlags.FControl | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IImageViewer
    {
        
        /// <summary>
        /// Обновить окно отображения
        /// </summary>
        [DispId(5)]
        void Refresh();
        
        /// <summary>
        /// Сбросить страницы
        /// </summary>
        [DispId(7)]
        void ResetPages();
        
        /// <summary>
        /// Увеличить изображение
        /// </summary>
        [DispId(8)]
        void ZoomIn();
        
        /// <summary>
        /// Уменьшить изображение
        /// </summary>
        [DispId(9)]
        void ZoomOut();
    }
    
    /// <summary>
    /// Класс GraphicsLib.LicManager
    /// </summary>
    [ComImport()]
    [CoClass(typeof(LicManagerClass))]
    [Guid("D8124A6A-9FF8-410C-8FA4-9B13F07EC83E")]
    public interface LicManager : ILicManager
    {
    }
    
    /// <summary>
    /// Класс GraphicsLib.LicManager
    /// </summary>
    [ComImport()]
    [Guid("64F9C23E-14E8-4D86-86AE-DC5A045AEC39")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class LicManagerClass : ILicManager, LicManager
    {
        
        /// <summary>
        /// Must keep DispId 1 to match ILicManager, because calls bind by number.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddLicenseKey([MarshalAs(UnmanagedType.BStr)] string licenseKey);
        
        /// <summary>
        /// Any failure text comes back through errorMessage by reference.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ActivateLicenseOnline([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string errorMessage);

        /// <summary>
        /// The link is returned through the ref string.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetActivationLink([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string activationLink);

        /// <summary>
        /// DispId 4 must match the interface.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetActivationCode([MarshalAs(UnmanagedType.BStr)] string ActivationCode);
    }
    
    /// <summary>
    /// Класс GraphicsLib.IImageObjectCollection
    /// Ordered collection of pages; SaveToFileTIFF writes the items as one multi-page TIFF in
    /// collection order.
    /// </summary>
    [ComImport()]
    [Guid("85AE42AC-C64A-482E-BB36-745013068DC7")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IImageObjectCollection
    {
        
        /// <summary>
        /// Добавить элемент в коллекцию
        /// </summary>
        /// <param name="Item">
        /// Добавляемый элемент
        /// </param>
        [DispId(3)]
        void Add([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// Удалить элемент из коллекии
        /// </summary>
        /// <param name="Item">
        /// Удаляемый элемент
        /// </param>
        [DispId(4)]
        void Remove([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// Удалить элемент по индексу
        /// </summary>
        /// <param name="index">
        /// Индекс элемента
        /// </param>
        [DispId(5)]
        void RemoveAt(int index);
        
        /// <summary>
        /// Вставить элемент по индексу
        /// </summary>
        /// <param name="index">
        /// Индекс вставляемого элемента
        /// </param>
        /// <param name="Item">
        /// Вставляемый элемент
        /// </param>
        [DispId(6)]
        void Insert(int index, [MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// Сохранить в файл TIFF
        /// </summary>
        /// <param name="fileName">
        /// Имя сохраняемого файла
        /// </param>
        /// <param name="compression">
        /// Метод компрессии
        /// из перечисления
        /// <see cref="BelreBex.TIFFCompressionEnum">
        /// TIFFCompressionEnum
        /// </see>
        /// </param>
        [DispId(7)]
        void SaveToFileTIFF(
            [MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
    }
    
    /// <summary>
    /// Класс GraphicsLib.ImageObjectCollection
    /// </summary>
    [ComImport()]
    [CoClass(typeof(ImageObjectCollectionClass))]
    [Guid("0E803DB7-DC91-49F8-8D95-C75B9D7BA476")]
    public interface ImageObjectCollection : IImageObjectCollection
    {
    }
    
    /// <summary>
    /// Класс GraphicsLib.ImageObjectCollection
    /// </summary>
    [ComImport()]
    [Guid("2A4DB1F5-4B2E-4C88-A9A6-F84FAC49A73A")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageObjectCollectionClass : IImageObjectCollection, ImageObjectCollection
    {
        
        /// <summary>
        /// DispIds 3 to 7 must match IImageObjectCollection exactly.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// Item is marshalled as a COM interface pointer.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// index is passed unchanged, and no bounds check happens on this side.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RemoveAt(int index);
        
        /// <summary>
        /// index is passed unchanged with Item.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Insert(int index, [MarshalAs(UnmanagedType.Interface)] ImageObject Item);
        
        /// <summary>
        /// compression takes a TIFFCompressionEnum value as in ImageObject.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveToFileTIFF([MarshalAs(UnmanagedType.BStr)] string fileName, TIFFCompressionEnum compression);
    }
    
    /// <summary>
    /// Класс GraphicsLib.ITwain
    /// </summary>
    [ComImport()]
    [CoClass(typeof(TwainClass))]
    [Guid("8A16E3E3-8508-445A-9A27-D3884C2053EA")]
    public interface Twain : ITwain, _ITwainEvents_Event
    {
    }
    
    /// <summary>
    /// Класс GraphicsLib.ITwain
    /// </summary>
    [ComImport()]
    [Guid("E01EC6D2-86F6-4276-9AB3-8764729310C1")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("BelreBex._ITwainEvents\0\0")]
    public class TwainClass : ITwain, Twain, _ITwainEvents_Event
    {
        
        /// <summary>
        /// The only method on the class. Results are delivered through the _ITwainEvents source
        /// interface named on the class.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Acquire();
    }

    /// <summary>
    /// Класс GraphicsLib.TIFFUtils
    /// </summary>
    [ComImport()]
    [CoClass(typeof(TIFFUtilsClass))]
    [Guid("D5C99AB8-2B82-46B7-941A-104210F8356D")]
    public interface TIFFUtils : ITIFFUtils, _ITIFFUtilsEvents_Event
    {
    }
    
    /// <summary>
    /// Класс GraphicsLib.TIFFUtils
    /// </summary>
    [ComImport()]
    [Guid("85EE5D41-C409-429A-87AB-B2E3062B638C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("BelreBex._ITIFFUtilsEvents\0\0")]
    public class TIFFUtilsClass : ITIFFUtils, TIFFUtils, _ITIFFUtilsEvents_Event
    {
        
        /// <summary>
        /// pageNumber is passed unchanged. The source is written out to the two destination names.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SplitByPage(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, int pageNumber,
            [MarshalAs(UnmanagedType.BStr)] string destFileName1, [MarshalAs(UnmanagedType.BStr)] string destFileName2);
        
        /// <summary>
        /// pageSequenceStr is a string the component parses. Its format is not checked here.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SplitByPages(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, 
            [MarshalAs(UnmanagedType.BStr)] string nameTemplate,
            [MarshalAs(UnmanagedType.BStr)] string pageSequenceStr);
        
        /// <summary>
        /// portionSize is passed unchanged, so zero or negative values reach the component.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SplitToPortions(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, 
            [MarshalAs(UnmanagedType.BStr)] string nameTemplate, int portionSize);
        
        /// <summary>
        /// Both arguments are file names sent as BSTRs.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Merge(
            [MarshalAs(UnmanagedType.BStr)] string fileName,
            [MarshalAs(UnmanagedType.BStr)] string otherFileName);
        
        /// <summary>
        /// pageNumber is sent unchanged.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeletePage(
            [MarshalAs(UnmanagedType.BStr)] string fileName, int pageNumber);
    }
    
    /// <summary>
    /// Class GraphicsLib.ImageViewer
    /// </summary>
    [ComImport()]
    [Guid("19DF1950-F74D-4834-BAC7-8972BD5A9EF4")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("BelreBex._IImageViewerEvents\0\0")]
    public class ImageViewerClass : IImageViewer, ImageViewer, _IImageViewerEvents_Event
    {
        
        /// <summary>
        /// DispIds 5, 7, 8 and 9 must match IImageViewer. DispId 6 is not used.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Refresh();
        
        /// <summary>
        /// Must keep DispId 7.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ResetPages();
        
        /// <summary>
        /// Must keep DispId 8.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ZoomIn();
        
        /// <summary>
        /// Must keep DispId 9.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ZoomOut();
        
        public virtual extern event _IImageViewerEvents_MouseDownEventHandler MouseDown;
        
        public virtual extern event _IImageViewerEvents_MouseUpEventHandler MouseUp;
        
        public virtual extern event _IImageViewerEvents_ImageLoadedEventHandler ImageLoaded;
    }
    
    /// <summary>
    /// Класс GraphicsLib.ILicManager
    /// License interface. The out strings are BSTRs filled in by the native side through ref
    /// parameters.
    /// </summary>
    [Guid("3A1F63F9-0C61-46D1-8DAB-C09C5EAC3802")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILicManager
    {
        
        /// <summary>
        /// Добавить лицензионный ключ (метод внутренний, вызов не зтребуется)
        /// </summary>
        /// <param name="licenseKey">
        /// Лицензионный ключ
        /// </param>
        [DispId(1)]
        void AddLicenseKey([MarshalAs(UnmanagedType.BStr)] string licenseKey);
        
        /// <summary>
        /// Must keep DispId 2. Error text is returned by reference.
        /// </summary>
        [DispId(2)]
        void ActivateLicenseOnline([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string errorMessage);

        /// <summary>
        /// The link is returned by reference.
        /// </summary>
        [DispId(3)]
        void GetActivationLink([MarshalAs(UnmanagedType.BStr)] string licenseKey, [MarshalAs(UnmanagedType.BStr)] ref string activationLink);

        /// <summary>
        /// Must keep DispId 4.
        /// </summary>
        [DispId(4)]
        void SetActivationCode([MarshalAs(UnmanagedType.BStr)] string ActivationCode);
    }

    /// <summary>
    /// Класс GraphicsLib.ITwain
    /// </summary>
    [Guid("9DD5241F-6AE5-4abf-9569-AB1598E42BD7")]
    [TypeLibType(TypeLibTypeFlags.FAggregatable | TypeLibTypeFlags.FControl | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITwain
    {
        
        /// <summary>
        /// Начать сканирование TWAIN
        /// Any results are delivered through the _ITwainEvents connection point, not through a
        /// return value.
        /// </summary>
        [DispId(1)]
        void Acquire();
    }
    
    /// <summary>
    /// Класс GraphicsLib.TIFFUtils
    /// </summary>
    [Guid("E377210E-0B8E-4d5d-B842-9246E6A47006")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITIFFUtils
    {
        /// <summary>
        /// The DispIds 1 to 5 here must match TIFFUtilsClass.
        /// Splits the source at pageNumber into two destination files.
        /// </summary>
        [DispId(1)]
        void SplitByPage(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, int pageNumber,
            [MarshalAs(UnmanagedType.BStr)] string destFileName1, [MarshalAs(UnmanagedType.BStr)] string destFileName2);
        
        /// <summary>
        /// The page sequence string is parsed by the component.
        /// pageSequenceStr and nameTemplate are passed as given; this binding does not parse them.
        /// </summary>
        [DispId(2)]
        void SplitByPages(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, 
            [MarshalAs(UnmanagedType.BStr)] string nameTemplate,
            [MarshalAs(UnmanagedType.BStr)] string pageSequenceStr);
        
        /// <summary>
        /// portionSize is sent unchanged.
        /// portionSize is the number of pages per output file.
        /// </summary>
        [DispId(3)]
        void SplitToPortions(
            [MarshalAs(UnmanagedType.BStr)] string sourceFileName, 
            [MarshalAs(UnmanagedType.BStr)] string nameTemplate, int portionSize);
        
        /// <summary>
        /// Both arguments are file names.
        /// Combines fileName with otherFileName.
        /// </summary>
        [DispId(4)]
        void Merge(
            [MarshalAs(UnmanagedType.BStr)] string fileName,
            [MarshalAs(UnmanagedType.BStr)] string otherFileName);
        
        /// <summary>
        /// pageNumber is sent unchanged.
        /// </summary>
        [DispId(5)]
        void DeletePage(
            [MarshalAs(UnmanagedType.BStr)] string fileName, int pageNumber);
    }
}
