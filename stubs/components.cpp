// Stand-ins for GraphicsLib's ImageObjectCollection, TIFFUtils, LicManager, ImageViewer, Twain and
// AnnotationCollection (see graphicslib.h), and the creation of every stand-in object by CLSID.
#include "graphicslib.h"
#include <fstream>
#include <iterator>
#include <sstream>

// Ordered ImageObjects, held with AddRef; SaveToFileTIFF writes each item's current frame as a page.
struct ImageObjectCollection final : Com<ImageObjectCollection>
{
    std::vector<ImageObject *> items;
    ImageObjectCollection() : Com("85AE42AC-C64A-482E-BB36-745013068DC7", "0E803DB7-DC91-49F8-8D95-C75B9D7BA476") {}
    ~ImageObjectCollection()
    {
        for (ImageObject *item : items)
            item->Release();
    }

    virtual HRESULT Add(ImageObject *item) { return Insert(items.size(), item); }

    virtual HRESULT Remove(ImageObject *item)
    {
        for (size_t i = 0; i < items.size(); i++)
            if (items[i] == item)
                return RemoveAt(i);
        return E_INVALIDARG;
    }

    virtual HRESULT RemoveAt(int32_t index)
    {
        if (index < 0 || (size_t)index >= items.size())
            return E_INVALIDARG;
        items[index]->Release();
        items.erase(items.begin() + index);
        return S_OK;
    }

    virtual HRESULT Insert(int32_t index, ImageObject *item)
    {
        if (!item || index < 0 || (size_t)index > items.size())
            return E_INVALIDARG;
        item->AddRef();
        items.insert(items.begin() + index, item);
        return S_OK;
    }

    virtual HRESULT SaveToFileTIFF(BSTR fileName, int32_t compression)
    {
        CompressionType type = TiffCompression(compression);
        if (type == UndefinedCompression || items.empty())
            return E_INVALIDARG;
        MagickWand *pages = NewMagickWand();
        for (ImageObject *item : items)
        {
            if (!item->Loaded())
            {
                DestroyMagickWand(pages);
                return E_FAIL;
            }
            MagickWand *page = MagickGetImage(item->wand);
            MagickSetImageCompression(page, type);
            MagickAddImage(pages, page);
            DestroyMagickWand(page);
        }
        std::string failure = WriteImages(pages, "TIFF", FromBstr(fileName), true);
        DestroyMagickWand(pages);
        return failure.empty() ? S_OK : E_FAIL;
    }
};

// The pages of a file, decoded from its bytes; nullptr when it can't be read.
static MagickWand *ReadPages(const std::string &fileName)
{
    std::ifstream file(fileName, std::ios::binary);
    std::string bytes((std::istreambuf_iterator<char>(file)), std::istreambuf_iterator<char>());
    MagickWand *pages = NewMagickWand();
    if (!file || !MagickReadImageBlob(pages, bytes.data(), bytes.size()))
        pages = DestroyMagickWand(pages);
    return pages;
}

// Writes the pages first to last - 1 (counted from 0) of pages as one TIFF file.
static HRESULT WritePages(MagickWand *pages, size_t first, size_t last, const std::string &fileName)
{
    MagickWand *part = NewMagickWand();
    for (size_t i = first; i < last; i++)
    {
        MagickSetIteratorIndex(pages, i);
        MagickWand *page = MagickGetImage(pages);
        MagickAddImage(part, page);
        DestroyMagickWand(page);
    }
    std::string failure = WriteImages(part, "TIFF", fileName, true);
    DestroyMagickWand(part);
    return failure.empty() ? S_OK : E_FAIL;
}

// nameTemplate with its %d replaced by the part number.
static std::string PartName(const std::string &nameTemplate, int part)
{
    std::string name = nameTemplate;
    return name.replace(name.find("%d"), 2, std::to_string(part));
}

// File to file: split, merge and delete pages of TIFF files. Pages count from 0.
struct TIFFUtils final : Com<TIFFUtils>
{
    TIFFUtils() : Com("E377210E-0B8E-4d5d-B842-9246E6A47006", "D5C99AB8-2B82-46B7-941A-104210F8356D") {}

    // Reads the file, runs work on its pages and its page count, and frees the pages.
    template <class Work> static HRESULT WithPages(BSTR fileName, Work work)
    {
        MagickWand *pages = ReadPages(FromBstr(fileName));
        if (!pages)
            return E_FAIL;
        HRESULT result = work(pages, MagickGetNumberImages(pages));
        DestroyMagickWand(pages);
        return result;
    }

    virtual HRESULT SplitByPage(BSTR sourceFileName, int32_t pageNumber, BSTR destFileName1, BSTR destFileName2)
    {
        return WithPages(sourceFileName, [&](MagickWand *pages, size_t count) {
            if (pageNumber < 1 || (size_t)pageNumber >= count)
                return E_INVALIDARG;
            HRESULT result = WritePages(pages, 0, pageNumber, FromBstr(destFileName1));
            return result ? result : WritePages(pages, pageNumber, count, FromBstr(destFileName2));
        });
    }

    // pageSequenceStr: comma-separated pages and ranges such as "0,2-4", each item one file.
    virtual HRESULT SplitByPages(BSTR sourceFileName, BSTR nameTemplate, BSTR pageSequenceStr)
    {
        std::string names = FromBstr(nameTemplate), item;
        if (names.find("%d") == std::string::npos)
            return E_INVALIDARG;
        return WithPages(sourceFileName, [&](MagickWand *pages, size_t count) {
            std::vector<std::pair<size_t, size_t>> parts;
            std::istringstream sequence(FromBstr(pageSequenceStr));
            while (std::getline(sequence, item, ','))
            {
                size_t first, last;
                char dash, rest;
                std::istringstream numbers(item);
                if (!(numbers >> first))
                    return E_INVALIDARG;
                last = first;
                if (numbers >> dash && (dash != '-' || !(numbers >> last)))
                    return E_INVALIDARG;
                if (numbers >> rest || first > last || last >= count || item.find_first_not_of(" 0123456789-") != std::string::npos)
                    return E_INVALIDARG;
                parts.push_back({first, last + 1});
            }
            if (parts.empty())
                return E_INVALIDARG;
            for (size_t i = 0; i < parts.size(); i++)
                if (HRESULT result = WritePages(pages, parts[i].first, parts[i].second, PartName(names, i + 1)))
                    return result;
            return S_OK;
        });
    }

    virtual HRESULT SplitToPortions(BSTR sourceFileName, BSTR nameTemplate, int32_t portionSize)
    {
        std::string names = FromBstr(nameTemplate);
        if (portionSize < 1 || names.find("%d") == std::string::npos)
            return E_INVALIDARG;
        return WithPages(sourceFileName, [&](MagickWand *pages, size_t count) {
            for (size_t first = 0; first < count; first += portionSize)
                if (HRESULT result = WritePages(pages, first, std::min(count, first + portionSize), PartName(names, first / portionSize + 1)))
                    return result;
            return S_OK;
        });
    }

    virtual HRESULT Merge(BSTR fileName, BSTR otherFileName)
    {
        return WithPages(fileName, [&](MagickWand *pages, size_t) {
            return WithPages(otherFileName, [&](MagickWand *others, size_t) {
                MagickSetLastIterator(pages);
                MagickAddImage(pages, others);
                return WritePages(pages, 0, MagickGetNumberImages(pages), FromBstr(fileName));
            });
        });
    }

    virtual HRESULT DeletePage(BSTR fileName, int32_t pageNumber)
    {
        return WithPages(fileName, [&](MagickWand *pages, size_t count) {
            if (pageNumber < 0 || (size_t)pageNumber >= count || count == 1)
                return E_INVALIDARG;
            MagickSetIteratorIndex(pages, pageNumber);
            MagickRemoveImage(pages);
            return WritePages(pages, 0, count - 1, FromBstr(fileName));
        });
    }
};

// Stands in for the licence server, and always refuses: nothing licenses the component, so it
// stays a trial.
struct LicManager final : Com<LicManager>
{
    LicManager() : Com("3A1F63F9-0C61-46D1-8DAB-C09C5EAC3802", "D8124A6A-9FF8-410C-8FA4-9B13F07EC83E") {}
    virtual HRESULT AddLicenseKey(BSTR) { return E_FAIL; }
    virtual HRESULT ActivateLicenseOnline(BSTR, BSTR *errorMessage)
    {
        ToBstr("Activation refused: there is no licence server", errorMessage);
        return S_OK;
    }
    virtual HRESULT GetActivationLink(BSTR, BSTR *) { return E_FAIL; }
    virtual HRESULT SetActivationCode(BSTR) { return E_FAIL; }
};

// Plain stand-in for the viewer control (a renderer): it keeps its zoom and page; nothing is drawn.
struct ImageViewer final : Com<ImageViewer>
{
    int zoom = 0, page = 0;
    ImageViewer() : Com("4E656F47-A8F5-464A-90B2-D1825CC98BDE", "19DF1950-F74D-4834-BAC7-8972BD5A9EF4") {}
    virtual HRESULT Refresh() { return S_OK; }
    virtual HRESULT ResetPages() { return page = 0, S_OK; }
    virtual HRESULT ZoomIn() { return zoom++, S_OK; }
    virtual HRESULT ZoomOut() { return zoom--, S_OK; }
};

// Plain stand-in for the scanner control (a device): Acquire succeeds; nothing is scanned.
struct Twain final : Com<Twain>
{
    Twain() : Com("9DD5241F-6AE5-4abf-9569-AB1598E42BD7", "8A16E3E3-8508-445A-9A27-D3884C2053EA") {}
    virtual HRESULT Acquire() { return S_OK; }
};

// Plain stand-in for the annotations: it keeps the lines and rectangles; nothing is drawn.
struct AnnotationCollection final : Com<AnnotationCollection>
{
    struct Shape
    {
        bool rectangle;
        int32_t x1, y1, x2, y2;
        uint32_t color;
        int32_t frame;
    };
    std::vector<Shape> shapes;
    AnnotationCollection() : Com("C6D0552B-EC2F-4268-B870-F3A411DC856C", "38603AD6-6584-4F0A-8BF1-1F981C005BE1") {}
    virtual HRESULT AddLine(int32_t x1, int32_t y1, int32_t x2, int32_t y2, uint32_t color, int32_t frame)
    {
        return shapes.push_back({false, x1, y1, x2, y2, color, frame}), S_OK;
    }
    virtual HRESULT AddRectangle(int32_t left, int32_t top, int32_t right, int32_t bottom, uint32_t color, int32_t frame)
    {
        return shapes.push_back({true, left, top, right, bottom, color, frame}), S_OK;
    }
    virtual HRESULT Clear() { return shapes.clear(), S_OK; }
};

Unknown *Create(const GUID &clsid)
{
    if (SameGuid(clsid, "FB592E29-EF46-4BBA-A15C-8249ECD70AE9"))
        return new ImageObject();
    if (SameGuid(clsid, "2A4DB1F5-4B2E-4C88-A9A6-F84FAC49A73A"))
        return new ImageObjectCollection();
    if (SameGuid(clsid, "85EE5D41-C409-429A-87AB-B2E3062B638C"))
        return new TIFFUtils();
    if (SameGuid(clsid, "64F9C23E-14E8-4D86-86AE-DC5A045AEC39"))
        return new LicManager();
    if (SameGuid(clsid, "19DF1950-F74D-4834-BAC7-8972BD5A9EF4"))
        return new ImageViewer();
    if (SameGuid(clsid, "E01EC6D2-86F6-4276-9AB3-8764729310C1"))
        return new Twain();
    if (SameGuid(clsid, "1D0FA59D-A405-4DC5-93B4-1B3EFAEC6D4A"))
        return new AnnotationCollection();
    return nullptr;
}
