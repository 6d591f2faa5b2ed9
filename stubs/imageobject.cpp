// Stand-in for GraphicsLib's ImageObject (see graphicslib.h): one image of one or more frames,
// with a current frame, whose work ImageMagick's MagickWand does.
#include "graphicslib.h"
#include <cmath>
#include <cstring>
#include <strings.h>

#define NEED_IMAGE \
    if (!Loaded()) \
        return E_FAIL;

ImageObject::ImageObject() : Com("C5F588C4-4D3D-4C6D-B033-6AB5E684E7E2", "FB592E29-EF46-4BBA-A15C-8249ECD70AE9") {}

ImageObject::~ImageObject()
{
    if (wand)
        DestroyMagickWand(wand);
}

HRESULT ImageObject::Fail(HRESULT code, const std::string &text)
{
    lastError = text;
    return code;
}

HRESULT ImageObject::FailMagick(MagickWand *from) { return Fail(E_FAIL, MagickError(from)); }

bool ImageObject::Loaded()
{
    if (wand && MagickGetNumberImages(wand) > 0)
        return true;
    lastError = "No image is loaded";
    return false;
}

HRESULT ImageObject::Replace(MagickWand *loaded)
{
    if (wand)
        DestroyMagickWand(wand);
    wand = loaded;
    MagickSetIteratorIndex(wand, 0);
    return S_OK;
}

HRESULT ImageObject::Constitute(size_t width, size_t height, const char *map, const unsigned char *pixels)
{
    MagickWand *loaded = NewMagickWand();
    if (!MagickConstituteImage(loaded, width, height, map, CharPixel, pixels))
    {
        FailMagick(loaded);
        DestroyMagickWand(loaded);
        return E_FAIL;
    }
    return Replace(loaded);
}

HRESULT ImageObject::Write(BSTR fileName, const char *format, CompressionType compression, size_t quality)
{
    NEED_IMAGE
    MagickWand *page = MagickGetImage(wand);
    if (compression != UndefinedCompression)
        MagickSetImageCompression(page, compression);
    if (quality)
        MagickSetImageCompressionQuality(page, quality);
    std::string failure = WriteImages(page, format, FromBstr(fileName), false);
    DestroyMagickWand(page);
    return failure.empty() ? S_OK : Fail(E_FAIL, failure);
}

HRESULT ImageObject::Gray(std::vector<unsigned char> &pixels, size_t &width, size_t &height)
{
    NEED_IMAGE
    width = MagickGetImageWidth(wand);
    height = MagickGetImageHeight(wand);
    pixels.resize(width * height);
    return MagickExportImagePixels(wand, 0, 0, width, height, "I", CharPixel, pixels.data()) ? S_OK : FailMagick(wand);
}

// Mean and standard deviation of the gray levels, in the rectangle {left, top, right, bottom}
// (right and bottom exclusive) or, with none, in the whole image.
HRESULT ImageObject::Statistics(double &mean, double &deviation, const int32_t *rectangle)
{
    std::vector<unsigned char> pixels;
    size_t width, height;
    HRESULT result = Gray(pixels, width, height);
    if (result)
        return result;
    int32_t left = 0, top = 0, right = width, bottom = height;
    if (rectangle)
        left = rectangle[0], top = rectangle[1], right = rectangle[2], bottom = rectangle[3];
    if (left < 0 || top < 0 || left >= right || top >= bottom || (size_t)right > width || (size_t)bottom > height)
        return Fail(E_INVALIDARG, "The rectangle is outside the image");
    double sum = 0, squares = 0, count = (double)(right - left) * (bottom - top);
    for (int32_t y = top; y < bottom; y++)
        for (int32_t x = left; x < right; x++)
        {
            double level = pixels[y * width + x];
            sum += level;
            squares += level * level;
        }
    mean = sum / count;
    deviation = std::sqrt(std::max(0.0, squares / count - mean * mean));
    return S_OK;
}

HRESULT ImageObject::Morphology(MorphologyMethod method, int32_t ksize)
{
    NEED_IMAGE
    if (ksize < 1)
        return Fail(E_INVALIDARG, "ksize must be at least 1");
    std::string shape = "Rectangle:" + std::to_string(ksize) + "x" + std::to_string(ksize);
    KernelInfo *kernel = AcquireKernelInfo(shape.c_str());
    bool done = MagickMorphologyImage(wand, method, 1, kernel);
    DestroyKernelInfo(kernel);
    return done ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::LoadFromFile(BSTR, int32_t)
{
    return Fail(E_FAIL, "LoadFromFile is not available in the trial version");
}

HRESULT ImageObject::LoadFromBitmap(int32_t, int32_t)
{
    return Fail(E_FAIL, "LoadFromBitmap is not available in the OCX");
}

// A packed DIB: BITMAPINFOHEADER, a palette for 8 bits, then rows padded to 4 bytes, bottom-up
// when the height is positive.
HRESULT ImageObject::LoadFromDIB(int32_t hDIB)
{
    const unsigned char *dib = (const unsigned char *)(uintptr_t)(uint32_t)hDIB;
    uint32_t headerSize, compression, colorsUsed;
    int32_t width, height;
    uint16_t bits;
    memcpy(&headerSize, dib, 4);
    memcpy(&width, dib + 4, 4);
    memcpy(&height, dib + 8, 4);
    memcpy(&bits, dib + 14, 2);
    memcpy(&compression, dib + 16, 4);
    memcpy(&colorsUsed, dib + 32, 4);
    if (compression != 0 || width <= 0 || height == 0 || (bits != 8 && bits != 24 && bits != 32))
        return Fail(E_INVALIDARG, "Only uncompressed DIBs of 8, 24 or 32 bits are read");
    const unsigned char *palette = dib + headerSize;
    const unsigned char *rows = palette + (bits == 8 ? 4 * (colorsUsed ? colorsUsed : 256) : 0);
    size_t rowCount = std::abs(height), stride = (width * bits + 31) / 32 * 4;
    std::vector<unsigned char> pixels(width * rowCount * 3);
    for (size_t y = 0; y < rowCount; y++)
    {
        const unsigned char *row = rows + (height > 0 ? rowCount - 1 - y : y) * stride;
        for (int32_t x = 0; x < width; x++)
            memcpy(&pixels[(y * width + x) * 3], bits == 8 ? palette + 4 * row[x] : row + x * bits / 8, 3);
    }
    return Constitute(width, rowCount, "BGR", pixels.data());
}

// fileData is the SAFEARRAY that the binding hands by reference; its data is decoded like a file.
HRESULT ImageObject::LoadFromMemFile(void **fileData, int32_t dataLen, int32_t frame)
{
    struct SafeArray
    {
        uint16_t dimensions, features;
        uint32_t elementSize, locks;
        void *data;
    };
    MagickWand *loaded = NewMagickWand();
    if (!MagickReadImageBlob(loaded, ((SafeArray *)*fileData)->data, dataLen))
    {
        FailMagick(loaded);
        DestroyMagickWand(loaded);
        return E_FAIL;
    }
    if (frame < 0 || (size_t)frame >= MagickGetNumberImages(loaded))
    {
        DestroyMagickWand(loaded);
        return Fail(E_INVALIDARG, "Frame " + std::to_string(frame) + " is out of range");
    }
    Replace(loaded);
    MagickSetIteratorIndex(wand, frame);
    return S_OK;
}

HRESULT ImageObject::SaveToFileTIFF(BSTR fileName, int32_t compression)
{
    CompressionType type = TiffCompression(compression);
    if (type == UndefinedCompression)
        return Fail(E_INVALIDARG, "TIFF compression " + std::to_string(compression) + " can't be written");
    return Write(fileName, "TIFF", type, 0);
}

HRESULT ImageObject::SaveToFileJPEG(BSTR fileName, int32_t quality) { return Write(fileName, "JPEG", UndefinedCompression, quality); }

HRESULT ImageObject::SaveToFileBMP(BSTR fileName) { return Write(fileName, "BMP3", UndefinedCompression, 0); }

HRESULT ImageObject::SaveToFilePNG(BSTR fileName) { return Write(fileName, "PNG", UndefinedCompression, 0); }

HRESULT ImageObject::ConvertToGrayScale()
{
    NEED_IMAGE
    return MagickTransformImageColorspace(wand, GRAYColorspace) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::Flip()
{
    NEED_IMAGE
    return MagickFlipImage(wand) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::Mirror()
{
    NEED_IMAGE
    return MagickFlopImage(wand) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::Negative()
{
    NEED_IMAGE
    return MagickNegateImage(wand, MagickFalse) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::Turn(double degrees)
{
    NEED_IMAGE
    PixelWand *background = NewPixelWand();
    bool done = MagickRotateImage(wand, background, degrees);
    DestroyPixelWand(background);
    return done ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::RotateRight() { return Turn(90); }

HRESULT ImageObject::RotateLeft() { return Turn(270); }

// angle in degrees clockwise; the interpolation method names its ImageMagick filter, the overflow
// method what fills the canvas outside the turned image.
HRESULT ImageObject::Rotate(float angle, int32_t inMethod, int32_t ofMethod, int16_t keepOriginalSize)
{
    static const FilterTypes filters[] = {UndefinedFilter, PointFilter, TriangleFilter, SplineFilter, CubicFilter,
                                          CatromFilter, LanczosFilter, BoxFilter, HermiteFilter, HammingFilter,
                                          SincFilter, BlackmanFilter, BesselFilter, GaussianFilter, QuadraticFilter,
                                          MitchellFilter, CatromFilter};
    static const VirtualPixelMethod overflows[] = {UndefinedVirtualPixelMethod, BlackVirtualPixelMethod,
                                                   WhiteVirtualPixelMethod, TransparentVirtualPixelMethod,
                                                   TileVirtualPixelMethod, EdgeVirtualPixelMethod,
                                                   MirrorVirtualPixelMethod};
    NEED_IMAGE
    if (inMethod < 1 || inMethod > 16 || ofMethod < 1 || ofMethod > 6)
        return Fail(E_INVALIDARG, "Unknown interpolation or overflow method");
    GetImageFromMagickWand(wand)->filter = filters[inMethod];
    if (overflows[ofMethod] == TransparentVirtualPixelMethod)
        MagickSetImageAlphaChannel(wand, SetAlphaChannel);
    MagickSetImageVirtualPixelMethod(wand, overflows[ofMethod]);
    // Turned about its centre; the grown canvas is the turned image's bounding box, centred.
    double width = MagickGetImageWidth(wand), height = MagickGetImageHeight(wand), radians = angle * M_PI / 180;
    double grownWidth = std::round(std::fabs(width * std::cos(radians)) + std::fabs(height * std::sin(radians)));
    double grownHeight = std::round(std::fabs(width * std::sin(radians)) + std::fabs(height * std::cos(radians)));
    std::string viewport = std::to_string((int)(keepOriginalSize ? width : grownWidth)) + "x" +
                           std::to_string((int)(keepOriginalSize ? height : grownHeight));
    MagickSetImageArtifact(wand, "distort:viewport", viewport.c_str());
    double arguments[] = {width / 2, height / 2, 1, angle, keepOriginalSize ? width / 2 : grownWidth / 2,
                          keepOriginalSize ? height / 2 : grownHeight / 2};
    return MagickDistortImage(wand, ScaleRotateTranslateDistortion, 6, arguments, MagickFalse) ? S_OK : FailMagick(wand);
}

// The threshold that each method's rule chooses from a gray histogram; levels above it turn white.
static int Threshold(int32_t method, const double (&histogram)[256])
{
    double total = 0, sum = 0;
    for (int i = 0; i < 256; i++)
        total += histogram[i], sum += i * histogram[i];
    // Mean level of the class at or below t (low) or above it (high); -1 when that class is empty.
    auto classMean = [&](int t, bool low) {
        double count = 0, levels = 0;
        for (int i = low ? 0 : t + 1; i <= (low ? t : 255); i++)
            count += histogram[i], levels += i * histogram[i];
        return count ? levels / count : -1;
    };
    switch (method)
    {
    case 3: // isodata: the first level that lies at or past the midpoint of the two class means
        for (int t = 0; t < 255; t++)
        {
            double low = classMean(t, true), high = classMean(t, false);
            if (low >= 0 && high >= 0 && t >= (low + high) / 2)
                return t;
        }
        return 127;
    case 5: // moment-preserving (Tsai): a two-level image with the histogram's first three moments
    {
        double m1 = sum / total, m2 = 0, m3 = 0;
        for (int i = 0; i < 256; i++)
            m2 += (double)i * i * histogram[i] / total, m3 += (double)i * i * i * histogram[i] / total;
        double cd = m2 - m1 * m1;
        if (cd <= 0)
            return (int)m1;
        double c0 = (-m2 * m2 + m1 * m3) / cd, c1 = (m1 * m2 - m3) / cd;
        double root = std::sqrt(std::max(0.0, c1 * c1 - 4 * c0));
        double z0 = (-c1 - root) / 2, z1 = (-c1 + root) / 2, below = (z1 - m1) / (z1 - z0), cumulative = 0;
        for (int t = 0; t < 256; t++)
            if ((cumulative += histogram[t] / total) >= below - 1e-9)
                return t;
        return 255;
    }
    case 6: // maximum likelihood / minimum error (Kittler-Illingworth); variances floored at 1/12
    {
        int best = 127;
        double bestError = HUGE_VAL;
        for (int t = 0; t < 255; t++)
        {
            double p1 = 0, p2, mean1 = classMean(t, true), mean2 = classMean(t, false), var1 = 0, var2 = 0;
            if (mean1 < 0 || mean2 < 0)
                continue;
            for (int i = 0; i < 256; i++)
                if (i <= t)
                    p1 += histogram[i], var1 += (i - mean1) * (i - mean1) * histogram[i];
                else
                    var2 += (i - mean2) * (i - mean2) * histogram[i];
            p2 = total - p1;
            var1 = std::max(var1 / p1, 1.0 / 12), var2 = std::max(var2 / p2, 1.0 / 12);
            p1 /= total, p2 /= total;
            double error = p1 * std::log(var1) + p2 * std::log(var2) - 2 * (p1 * std::log(p1) + p2 * std::log(p2));
            if (error < bestError)
                bestError = error, best = t;
        }
        return best;
    }
    case 7: // iterative intermeans (Ridler-Calvard), from the mean level until it settles
    {
        int t = (int)(sum / total);
        for (int step = 0; step < 256; step++)
        {
            double low = classMean(t, true), high = classMean(t, false);
            if (low < 0 || high < 0)
                break;
            int next = (int)((low + high) / 2);
            if (next == t)
                break;
            t = next;
        }
        return t;
    }
    default: // fixed
        return 128;
    }
}

HRESULT ImageObject::Binarize(int32_t method)
{
    NEED_IMAGE
    if (method < 1 || method > 7)
        return Fail(E_INVALIDARG, "Unknown binarization method " + std::to_string(method));
    if (!MagickTransformImageColorspace(wand, GRAYColorspace))
        return FailMagick(wand);
    if (method == 2 || method == 4)
    {
        ExceptionInfo *exception = AcquireExceptionInfo();
        bool done = AutoThresholdImage(GetImageFromMagickWand(wand), method == 2 ? OTSUThresholdMethod : TriangleThresholdMethod, exception);
        std::string text = exception->reason ? exception->reason : "Thresholding failed";
        DestroyExceptionInfo(exception);
        return done ? S_OK : Fail(E_FAIL, text);
    }
    std::vector<unsigned char> pixels;
    size_t width, height;
    if (HRESULT result = Gray(pixels, width, height))
        return result;
    double histogram[256] = {};
    for (unsigned char level : pixels)
        histogram[level]++;
    int threshold = Threshold(method, histogram);
    for (unsigned char &level : pixels)
        level = level > threshold ? 255 : 0;
    return MagickImportImagePixels(wand, 0, 0, width, height, "I", CharPixel, pixels.data()) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::GetSkewAngle(float *angle)
{
    NEED_IMAGE
    MagickWand *copy = MagickGetImage(wand);
    bool done = MagickDeskewImage(copy, 0.4 * QuantumRange);
    const char *measured = done ? MagickGetImageArtifact(copy, "deskew:angle") : nullptr;
    if (measured)
        *angle = (float)atof(measured);
    HRESULT result = measured ? S_OK : FailMagick(copy);
    MagickRelinquishMemory((void *)measured);
    DestroyMagickWand(copy);
    return result;
}

HRESULT ImageObject::Despeckle(int32_t ksize)
{
    NEED_IMAGE
    if (ksize < 1)
        return Fail(E_INVALIDARG, "ksize must be at least 1");
    return MagickStatisticImage(wand, MedianStatistic, ksize, ksize) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::Dilate(int32_t ksize) { return Morphology(DilateMorphology, ksize); }

HRESULT ImageObject::Erode(int32_t ksize) { return Morphology(ErodeMorphology, ksize); }

HRESULT ImageObject::IsBlank(int32_t threshold, int16_t *value)
{
    double mean, deviation;
    HRESULT result = Statistics(mean, deviation, nullptr);
    if (!result)
        *value = deviation < threshold ? -1 : 0;
    return result;
}

HRESULT ImageObject::ChangeBrightnessContrast(int32_t brightness, int32_t contrast)
{
    NEED_IMAGE
    return MagickBrightnessContrastImage(wand, brightness, contrast) ? S_OK : FailMagick(wand);
}

HRESULT ImageObject::IsGrayScale(int16_t *value)
{
    NEED_IMAGE
    size_t width = MagickGetImageWidth(wand), height = MagickGetImageHeight(wand);
    std::vector<unsigned char> pixels(width * height * 3);
    if (!MagickExportImagePixels(wand, 0, 0, width, height, "RGB", CharPixel, pixels.data()))
        return FailMagick(wand);
    *value = -1;
    for (size_t i = 0; i < pixels.size(); i += 3)
        if (pixels[i] != pixels[i + 1] || pixels[i] != pixels[i + 2])
            *value = 0;
    return S_OK;
}

HRESULT ImageObject::SetFrame(int32_t frame)
{
    NEED_IMAGE
    if (frame < 0 || (size_t)frame >= MagickGetNumberImages(wand))
        return Fail(E_INVALIDARG, "Frame " + std::to_string(frame) + " is out of range");
    MagickSetIteratorIndex(wand, frame);
    return S_OK;
}

HRESULT ImageObject::GetLastErrorText(BSTR *errorText)
{
    ToBstr(lastError, errorText);
    return S_OK;
}

HRESULT ImageObject::Save(BSTR fileName)
{
    static const char *formats[][2] = {{".tif", "TIFF"}, {".tiff", "TIFF"}, {".jpg", "JPEG"}, {".jpeg", "JPEG"},
                                       {".bmp", "BMP3"}, {".png", "PNG"}};
    std::string name = FromBstr(fileName);
    size_t dot = name.rfind('.');
    for (auto &format : formats)
        if (dot != std::string::npos && strcasecmp(name.c_str() + dot, format[0]) == 0)
            return Write(fileName, format[1], UndefinedCompression, 0);
    return Fail(E_INVALIDARG, "No image format is known for the file name " + name);
}

// Width x Height pixels of Bpp bits (8 gray, 24 BGR, 32 BGRA), rows stride bytes apart.
HRESULT ImageObject::LoadFromBuffer(int32_t pBuffer, int32_t width, int32_t height, int32_t stride, int32_t bpp)
{
    const char *map = bpp == 8 ? "I" : bpp == 24 ? "BGR" : bpp == 32 ? "BGRA" : nullptr;
    if (!map || width <= 0 || height <= 0)
        return Fail(E_INVALIDARG, "Only buffers of 8, 24 or 32 bits per pixel and a positive size are read");
    const unsigned char *buffer = (const unsigned char *)(uintptr_t)(uint32_t)pBuffer;
    size_t row = (size_t)width * bpp / 8;
    std::vector<unsigned char> pixels(row * height);
    for (int32_t y = 0; y < height; y++)
        memcpy(&pixels[y * row], buffer + (size_t)y * stride, row);
    return Constitute(width, height, map, pixels.data());
}

HRESULT ImageObject::TooLight(int32_t threshold, int16_t *value)
{
    double mean, deviation;
    HRESULT result = Statistics(mean, deviation, nullptr);
    if (!result)
        *value = mean > threshold ? -1 : 0;
    return result;
}

HRESULT ImageObject::TooDark(int32_t threshold, int16_t *value)
{
    double mean, deviation;
    HRESULT result = Statistics(mean, deviation, nullptr);
    if (!result)
        *value = mean < threshold ? -1 : 0;
    return result;
}

HRESULT ImageObject::IsBlankRect(int32_t threshold, int32_t left, int32_t top, int32_t right, int32_t bottom, int16_t *value)
{
    double mean, deviation;
    int32_t rectangle[] = {left, top, right, bottom};
    HRESULT result = Statistics(mean, deviation, rectangle);
    if (!result)
        *value = deviation < threshold ? -1 : 0;
    return result;
}

// right and bottom are exclusive; the piece goes into the ImageObject passed in.
HRESULT ImageObject::Crop(int32_t left, int32_t top, int32_t right, int32_t bottom, ImageObject **image)
{
    NEED_IMAGE
    if (!image || !*image)
        return Fail(E_INVALIDARG, "Crop needs an ImageObject to put its result into");
    if (left < 0 || top < 0 || left >= right || top >= bottom || (size_t)right > MagickGetImageWidth(wand) ||
        (size_t)bottom > MagickGetImageHeight(wand))
        return Fail(E_INVALIDARG, "The rectangle is outside the image");
    MagickWand *piece = MagickGetImage(wand);
    MagickCropImage(piece, right - left, bottom - top, left, top);
    MagickSetImagePage(piece, 0, 0, 0, 0);
    return (*image)->Replace(piece);
}
