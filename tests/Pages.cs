using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using BelreBex;
using Xunit;

/// <summary>Images made in memory below 2 GiB, as the binding's int addresses need, and read back from files.</summary>
static class Pages
{
    [DllImport("libc")]
    static extern IntPtr mmap(IntPtr addr, UIntPtr len, int prot, int flags, int fd, IntPtr off);

    static long hint = 0x10000000;

    [DllImport("libc")]
    static extern int munmap(IntPtr addr, UIntPtr len);

    /// <summary>
    /// Copies the bytes to fresh memory below 2 GiB and gives its address: the kernel takes the
    /// address hinted when that range is free, else the next hint is tried.
    /// </summary>
    public static int Below2GiB(byte[] bytes)
    {
        var length = new UIntPtr((uint)bytes.Length);
        for (int tries = 0; tries < 1000; tries++)
        {
            IntPtr mapped = mmap(new IntPtr(Interlocked.Add(ref hint, 0x100000)), length, 3, 0x22, -1, IntPtr.Zero);
            if (mapped.ToInt64() > 0 && mapped.ToInt64() + bytes.Length < int.MaxValue)
            {
                Marshal.Copy(bytes, 0, mapped, bytes.Length);
                return (int)mapped;
            }
            munmap(mapped, length);
        }
        throw new OutOfMemoryException("no free memory below 2 GiB");
    }

    /// <summary>A 24-bit image (BGR rows, no padding) of the colours that color gives each pixel.</summary>
    public static ImageObject Load(int width, int height, Func<int, int, Color> color)
    {
        var bytes = new byte[width * height * 3];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                Color c = color(x, y);
                int i = (y * width + x) * 3;
                bytes[i] = c.B; bytes[i + 1] = c.G; bytes[i + 2] = c.R;
            }
        var image = new ImageObject();
        image.LoadFromBuffer(Below2GiB(bytes), width, height, width * 3, 24);
        return image;
    }

    public static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);

    /// <summary>The file as System.Drawing reads it.</summary>
    public static Bitmap Read(string path) => new Bitmap(new MemoryStream(File.ReadAllBytes(path)));

    /// <summary>The image's current frame, saved as PNG by the component and read back.</summary>
    public static Bitmap Read(ImageObject image)
    {
        string path = TempFile(".png");
        image.SaveToFilePNG(path);
        return Read(path);
    }

    public static string ErrorText(ImageObject image)
    {
        string text = null;
        image.GetLastErrorText(ref text);
        return text;
    }

    public static int Argb(this Bitmap bitmap, int x, int y) => bitmap.GetPixel(x, y).ToArgb();
}
