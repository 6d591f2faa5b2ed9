// The binding used as its users use it: a page made in memory is cleaned up and saved, put into a
// two-page TIFF, and that TIFF is split in two.
using System;
using System.IO;
using System.Runtime.InteropServices;
using BelreBex;

static class Program
{
    [DllImport("libc")]
    static extern IntPtr mmap(IntPtr addr, UIntPtr len, int prot, int flags, int fd, IntPtr off);

    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: mono Example.exe OUTPUT-FOLDER");
            return 2;
        }
        string folder = Directory.CreateDirectory(args[0]).FullName;

        // A 200 x 100 page of 24 bits, light with a dark band, in memory mapped below 2 GiB
        // (the binding carries the address in an int).
        const int width = 200, height = 100, stride = width * 3;
        IntPtr page = mmap(new IntPtr(0x10000000), new UIntPtr(stride * height), 3, 0x22, -1, IntPtr.Zero);
        if (page.ToInt64() <= 0 || page.ToInt64() > int.MaxValue - stride * height)
        {
            Console.Error.WriteLine("no memory could be mapped below 2 GiB");
            return 1;
        }
        for (int i = 0; i < stride * height; i++)
            Marshal.WriteByte(page, i, (byte)(i / stride >= 40 && i / stride < 60 ? 40 : 220));

        var image = new ImageObject();
        image.LoadFromBuffer((int)page, width, height, stride, 24);
        image.ConvertToGrayScale();
        image.Binarize(BinarizationMethodEnum.BM_OTSU_THRESHOLD);
        image.RotateRight();
        string png = Path.Combine(folder, "page.png");
        image.SaveToFilePNG(png);
        Console.WriteLine(png);

        var second = new ImageObject();
        second.LoadFromBuffer((int)page, width, height, stride, 24);
        var pages = new ImageObjectCollection();
        pages.Add(image);
        pages.Add(second);
        string tiff = Path.Combine(folder, "pages.tif");
        pages.SaveToFileTIFF(tiff, TIFFCompressionEnum.TIFFC_LZW);
        Console.WriteLine(tiff);

        string first = Path.Combine(folder, "pages-1.tif"), rest = Path.Combine(folder, "pages-2.tif");
        new TIFFUtils().SplitByPage(tiff, 1, first, rest);
        Console.WriteLine(first);
        Console.WriteLine(rest);

        try
        {
            image.LoadFromFile(png, 0);
        }
        catch (COMException)
        {
            string text = null;
            image.GetLastErrorText(ref text);
            Console.WriteLine("LoadFromFile: " + text);
        }
        return 0;
    }
}
