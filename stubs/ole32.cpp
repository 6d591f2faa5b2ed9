// Stand-in for ole32's CoCreateInstance and for the COM plumbing of the GraphicsLib component (see
// graphicslib.h): it creates the stand-in objects for the binding's CLSIDs.
#include "graphicslib.h"
#include <codecvt>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <locale>
#include <strings.h>

static std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> utf16;

bool SameGuid(const GUID &guid, const char *text)
{
    char written[40];
    snprintf(written, sizeof written, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X", guid.data1, guid.data2,
             guid.data3, guid.data4[0], guid.data4[1], guid.data4[2], guid.data4[3], guid.data4[4], guid.data4[5],
             guid.data4[6], guid.data4[7]);
    return strcasecmp(written, text) == 0;
}

std::string FromBstr(const char16_t *text)
{
    if (!text)
        return "";
    uint32_t bytes;
    memcpy(&bytes, (const char *)text - 4, 4);
    return utf16.to_bytes(text, text + bytes / 2);
}

void ToBstr(const std::string &text, BSTR *target)
{
    std::u16string wide = utf16.from_bytes(text);
    uint32_t bytes = wide.size() * 2;
    char *block = (char *)malloc(4 + bytes + 2);
    memcpy(block, &bytes, 4);
    memcpy(block + 4, wide.c_str(), bytes + 2);
    if (*target)
        free((char *)*target - 4);
    *target = (BSTR)(block + 4);
}

HRESULT Unknown::QueryInterface(const GUID &iid, void **object)
{
    if (SameGuid(iid, "00000000-0000-0000-C000-000000000046") || SameGuid(iid, "00020400-0000-0000-C000-000000000046") ||
        SameGuid(iid, iids[0]) || SameGuid(iid, iids[1]))
    {
        AddRef();
        *object = this;
        return S_OK;
    }
    *object = nullptr;
    return E_NOINTERFACE;
}

HRESULT Unknown::GetTypeInfoCount(uint32_t *count)
{
    *count = 0;
    return S_OK;
}

HRESULT Unknown::GetTypeInfo(uint32_t, uint32_t, void **) { return E_NOTIMPL; }

HRESULT Unknown::GetIDsOfNames(const GUID &, void *, uint32_t, uint32_t, int32_t *) { return E_NOTIMPL; }

HRESULT Unknown::Invoke(int32_t, const GUID &, uint32_t, uint16_t, void *, void *, void *, uint32_t *) { return E_NOTIMPL; }

std::string MagickError(MagickWand *wand)
{
    ExceptionType severity;
    char *description = MagickGetException(wand, &severity);
    std::string text = description && *description ? description : "ImageMagick failed";
    MagickRelinquishMemory(description);
    MagickClearException(wand);
    return text;
}

CompressionType TiffCompression(int32_t compression)
{
    switch (compression)
    {
    case 1:
        return NoCompression;
    case 3:
        return FaxCompression;
    case 4:
        return Group4Compression;
    case 5:
        return LZWCompression;
    case 7:
        return JPEGCompression;
    case 32773:
        return RLECompression; // PackBits
    default:
        return UndefinedCompression; // Unknown, CCITT RLE and old-style JPEG
    }
}

std::string WriteImages(MagickWand *wand, const char *format, const std::string &fileName, bool all)
{
    size_t length = 0;
    unsigned char *blob;
    if (all)
    {
        for (size_t i = 0; i < MagickGetNumberImages(wand); i++)
        {
            MagickSetIteratorIndex(wand, i);
            MagickSetImageFormat(wand, format);
        }
        MagickSetFormat(wand, format);
        blob = MagickGetImagesBlob(wand, &length);
    }
    else
    {
        MagickSetImageFormat(wand, format);
        blob = MagickGetImageBlob(wand, &length);
    }
    if (!blob)
        return MagickError(wand);
    FILE *file = fopen(fileName.c_str(), "wb");
    bool written = file && fwrite(blob, 1, length, file) == length;
    if (file)
        written = fclose(file) == 0 && written;
    MagickRelinquishMemory(blob);
    return written ? "" : "Can't write " + fileName;
}

__attribute__((constructor)) static void Start() { MagickWandGenesis(); }

extern "C" HRESULT CoCreateInstance(const GUID &clsid, void *outer, uint32_t context, const GUID &iid, void **object)
{
    Unknown *created = Create(clsid);
    if (!created)
    {
        *object = nullptr;
        return (HRESULT)0x80040154; // REGDB_E_CLASSNOTREG
    }
    HRESULT result = created->QueryInterface(iid, object);
    created->Release();
    return result;
}
