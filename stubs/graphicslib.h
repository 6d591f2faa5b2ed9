// Stand-in for the native GraphicsLib COM component, and for ole32's CoCreateInstance, which Mono
// looks for as libole32.so. The real component can't be had here; this one is reached through
// Mono's COM interop and hands its image work on to ImageMagick's MagickWand.
//
// Mono calls through the vtable: IUnknown, then IDispatch, then the binding's interface methods in
// the order it declares them. So each class here derives Com<T> and declares one virtual method per
// binding method, in that order, returning HRESULT; no virtual destructor anywhere.
#pragma once
#include <cstdint>
#include <string>
#include <vector>
#include <wand/MagickWand.h>

typedef int32_t HRESULT;
typedef char16_t *BSTR;
const HRESULT S_OK = 0, E_FAIL = (HRESULT)0x80004005, E_INVALIDARG = (HRESULT)0x80070057,
              E_NOINTERFACE = (HRESULT)0x80004002, E_NOTIMPL = (HRESULT)0x80004001;

struct GUID
{
    uint32_t data1;
    uint16_t data2, data3;
    uint8_t data4[8];
};

// True when the GUID is the one written as text ("XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX").
bool SameGuid(const GUID &guid, const char *text);

// Text of a BSTR as UTF-8; a null BSTR is empty.
std::string FromBstr(const char16_t *text);
// Replaces *target with a new BSTR made as Mono makes them (malloc, byte length before the text).
void ToBstr(const std::string &text, BSTR *target);

// IUnknown and IDispatch for every stand-in class. iids are the binding's GUIDs of the class's
// interface and coclass interface; QueryInterface answers them, IUnknown and IDispatch.
struct Unknown
{
    uint32_t refs = 1;
    const char *iids[2];
    Unknown(const char *iid, const char *coclassIid) : iids{iid, coclassIid} {}
    virtual HRESULT QueryInterface(const GUID &iid, void **object);
    virtual uint32_t AddRef() { return ++refs; }
    virtual uint32_t Release() = 0;
    virtual HRESULT GetTypeInfoCount(uint32_t *count);
    virtual HRESULT GetTypeInfo(uint32_t, uint32_t, void **);
    virtual HRESULT GetIDsOfNames(const GUID &, void *, uint32_t, uint32_t, int32_t *);
    virtual HRESULT Invoke(int32_t, const GUID &, uint32_t, uint16_t, void *, void *, void *, uint32_t *);
};

template <class T> struct Com : Unknown
{
    using Unknown::Unknown;
    uint32_t Release() override
    {
        uint32_t left = --refs;
        if (left == 0)
            delete static_cast<T *>(this);
        return left;
    }
};

// The ImageObject stand-in: one image of one or more frames in a MagickWand, with a current frame
// (the wand's iterator). Failures keep their text for GetLastErrorText.
struct ImageObject final : Com<ImageObject>
{
    MagickWand *wand = nullptr;
    std::string lastError;
    ImageObject();
    ~ImageObject();
    HRESULT Fail(HRESULT code, const std::string &text);
    HRESULT FailMagick(MagickWand *from);
    bool Loaded();
    HRESULT Replace(MagickWand *loaded);
    HRESULT Constitute(size_t width, size_t height, const char *map, const unsigned char *pixels);
    HRESULT Write(BSTR fileName, const char *format, CompressionType compression, size_t quality);
    HRESULT Gray(std::vector<unsigned char> &pixels, size_t &width, size_t &height);
    HRESULT Statistics(double &mean, double &deviation, const int32_t *rectangle);
    HRESULT Morphology(MorphologyMethod method, int32_t ksize);
    HRESULT Turn(double degrees);

    virtual HRESULT LoadFromFile(BSTR fileName, int32_t frame);
    virtual HRESULT LoadFromBitmap(int32_t hBmp, int32_t hPalette);
    virtual HRESULT LoadFromDIB(int32_t hDIB);
    virtual HRESULT LoadFromMemFile(void **fileData, int32_t dataLen, int32_t frame);
    virtual HRESULT SaveToFileTIFF(BSTR fileName, int32_t compression);
    virtual HRESULT SaveToFileJPEG(BSTR fileName, int32_t quality);
    virtual HRESULT SaveToFileBMP(BSTR fileName);
    virtual HRESULT SaveToFilePNG(BSTR fileName);
    virtual HRESULT ConvertToGrayScale();
    virtual HRESULT Flip();
    virtual HRESULT Mirror();
    virtual HRESULT Negative();
    virtual HRESULT RotateRight();
    virtual HRESULT RotateLeft();
    virtual HRESULT Rotate(float angle, int32_t inMethod, int32_t ofMethod, int16_t keepOriginalSize);
    virtual HRESULT Binarize(int32_t method);
    virtual HRESULT GetSkewAngle(float *angle);
    virtual HRESULT Despeckle(int32_t ksize);
    virtual HRESULT Dilate(int32_t ksize);
    virtual HRESULT Erode(int32_t ksize);
    virtual HRESULT IsBlank(int32_t threshold, int16_t *value);
    virtual HRESULT ChangeBrightnessContrast(int32_t brightness, int32_t contrast);
    virtual HRESULT IsGrayScale(int16_t *value);
    virtual HRESULT SetFrame(int32_t frame);
    virtual HRESULT GetLastErrorText(BSTR *errorText);
    virtual HRESULT Save(BSTR fileName);
    virtual HRESULT LoadFromBuffer(int32_t pBuffer, int32_t width, int32_t height, int32_t stride, int32_t bpp);
    virtual HRESULT TooLight(int32_t threshold, int16_t *value);
    virtual HRESULT TooDark(int32_t threshold, int16_t *value);
    virtual HRESULT IsBlankRect(int32_t threshold, int32_t left, int32_t top, int32_t right, int32_t bottom, int16_t *value);
    virtual HRESULT Crop(int32_t left, int32_t top, int32_t right, int32_t bottom, ImageObject **image);
};

// A new stand-in object for the binding's CLSID, or nullptr for one it doesn't know.
Unknown *Create(const GUID &clsid);

// TIFF compression of the binding's TIFFCompressionEnum, or UndefinedCompression for the ones
// ImageMagick can't write.
CompressionType TiffCompression(int32_t compression);
// The text of the wand's last exception, which it then clears.
std::string MagickError(MagickWand *wand);
// Writes the wand's images (all of them when all is true, else the current one) in the format
// given; an empty answer means done, else it is the failure's text.
std::string WriteImages(MagickWand *wand, const char *format, const std::string &fileName, bool all);
