/*
 * Loads pixels from buffers and DIBs placed below 2 GiB, lets the component change them, then
 * saves PNG and reads it back through System.Drawing so each pixel can be compared with a known
 * colour. The six-colour 3 x 2 picture makes every position distinct (row 0 red, lime, blue; row 1
 * yellow, cyan, magenta), so flips, rotations and crops can be traced pixel by pixel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using BelreBex;
using Xunit;

public class ImageObjectTests
{
    static readonly Color[] Six = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta };

    /// <summary>3 x 2 pixels, each of its own colour: Six[y * 3 + x].</summary>
    static ImageObject SixColours() => Pages.Load(3, 2, (x, y) => Six[y * 3 + x]);

    /// <summary>
    /// Fills a 40-byte BITMAPINFOHEADER: size, width, height (positive, so rows run bottom-up), one
    /// plane, bits per pixel and the palette count at offset 32; compression and the other fields
    /// stay zero, which means uncompressed.
    /// </summary>
    static byte[] DibHeader(int width, int height, short bits, int colours)
    {
        var header = new byte[40];
        BitConverter.GetBytes(40).CopyTo(header, 0);
        BitConverter.GetBytes(width).CopyTo(header, 4);
        BitConverter.GetBytes(height).CopyTo(header, 8);
        BitConverter.GetBytes((short)1).CopyTo(header, 12);
        BitConverter.GetBytes(bits).CopyTo(header, 14);
        BitConverter.GetBytes(colours).CopyTo(header, 32);
        return header;
    }

    [Fact]
    public void LoadPutsTheRightColoursAtTheRightPlaces()
    {
        // 24 bits, rows 12 bytes apart for 3 pixels of 3 bytes
        var image = new ImageObject();
        var bgr = new byte[24];
        for (int i = 0; i < 6; i++)
        {
            // Rows are 9 bytes of pixels padded to the 12-byte stride; pixel 4 (row 1, column 1)
            // starts at 12 + 3 = 15, stored blue, green, red.
            int at = (i / 3) * 12 + (i % 3) * 3;
            bgr[at] = Six[i].B; bgr[at + 1] = Six[i].G; bgr[at + 2] = Six[i].R;
        }
        image.LoadFromBuffer(Pages.Below2GiB(bgr), 3, 2, 12, 24);
        using (var read = Pages.Read(image))
            for (int i = 0; i < 6; i++)
                Assert.Equal(Six[i].ToArgb(), read.Argb(i % 3, i / 3));

        // 8 bits read as grey levels: with stride 4, row 0 is 10, 200 and row 1 is 90, 30, so (1,
        // 1) is level 30.
        image.LoadFromBuffer(Pages.Below2GiB(new byte[] { 10, 200, 0, 0, 90, 30, 0, 0 }), 2, 2, 4, 8);
        using (var read = Pages.Read(image))
        {
            Assert.Equal(Color.FromArgb(10, 10, 10).ToArgb(), read.Argb(0, 0));
            Assert.Equal(Color.FromArgb(30, 30, 30).ToArgb(), read.Argb(1, 1));
        }

        // 32 bits hold blue, green, red and a fourth byte: the second pixel's 40, 50, 60 reads as
        // red 60, green 50, blue 40.
        image.LoadFromBuffer(Pages.Below2GiB(new byte[] { 1, 2, 3, 255, 40, 50, 60, 255 }), 2, 1, 8, 32);
        using (var read = Pages.Read(image))
            Assert.Equal(Color.FromArgb(60, 50, 40).ToArgb(), read.Argb(1, 0));

        // DIB, 24 bits bottom-up: the last row in memory is the top one; rows padded to 8 bytes
        var dib = DibHeader(2, 2, 24, 0).Concat(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 0, 0, 255, 255, 255, 255, 0, 0 }).ToArray();
        // Memory row 0 is blue, lime and row 1 is red, white, so the top row shows red, white.
        image.LoadFromDIB(Pages.Below2GiB(dib));
        using (var read = Pages.Read(image))
        {
            Assert.Equal(Color.Red.ToArgb(), read.Argb(0, 0));
            Assert.Equal(Color.White.ToArgb(), read.Argb(1, 0));
            Assert.Equal(Color.Blue.ToArgb(), read.Argb(0, 1));
            Assert.Equal(Color.Lime.ToArgb(), read.Argb(1, 1));
        }

        // DIB, 8 bits with a palette of three colours
        dib = DibHeader(3, 1, 8, 3).Concat(new byte[] { 0, 0, 255, 0, 0, 255, 0, 0, 255, 0, 0, 0, 2, 0, 1, 0 }).ToArray();
        // Three palette entries of blue, green, red, reserved follow the header (red, lime, blue);
        // pixel bytes 2, 0, 1 and a pad byte then give blue, red, lime.
        image.LoadFromDIB(Pages.Below2GiB(dib));
        using (var read = Pages.Read(image))
        {
            Assert.Equal(Color.Blue.ToArgb(), read.Argb(0, 0));
            Assert.Equal(Color.Red.ToArgb(), read.Argb(1, 0));
            Assert.Equal(Color.Lime.ToArgb(), read.Argb(2, 0));
        }

        // File loading fails while buffer loading works, and so does LoadFromBitmap, each leaving
        // its own error text.
        Assert.Throws<COMException>(() => image.LoadFromFile(Pages.TempFile(".png"), 0));
        Assert.Contains("trial", Pages.ErrorText(image));
        Assert.Throws<COMException>(() => image.LoadFromBitmap(1, 0));
        Assert.Contains("OCX", Pages.ErrorText(image));
    }

    [Fact]
    public void SaveWritesFilesThatReadBackAtTheRightSize()
    {
        var image = Pages.Load(8, 6, (x, y) => Six[(x + y) % 6]);
        Action<string, Action<string>> saved = (extension, save) =>
        {
            string path = Pages.TempFile(extension);
            save(path);
            using (var read = Pages.Read(path))
                Assert.Equal(new Size(8, 6), read.Size);
        };
        saved(".tif", path => image.SaveToFileTIFF(path, TIFFCompressionEnum.TIFFC_LZW));
        saved(".jpg", path => image.SaveToFileJPEG(path, 90));
        saved(".bmp", path => image.SaveToFileBMP(path));
        saved(".png", path => image.SaveToFilePNG(path));
        // Save picks the format from the extension without regard to case.
        saved(".tiff", path => image.Save(path));
        saved(".JPEG", path => image.Save(path));
        Assert.Throws<ArgumentException>(() => image.SaveToFileTIFF(Pages.TempFile(".tif"), TIFFCompressionEnum.TIFFC_CCITTRLE));
        Assert.Throws<ArgumentException>(() => image.Save(Pages.TempFile(".xyz")));
    }

    [Fact]
    public void TransformsPutKnownPixelsWhereTheyBelong()
    {
        Func<Action<ImageObject>, Bitmap> after = transform =>
        {
            var image = SixColours();
            transform(image);
            return Pages.Read(image);
        };
        Func<int, int> colour = i => Six[i].ToArgb();

        // Flip swaps rows, so (0, 0) takes yellow from (0, 1) and (1, 1) takes lime from (1, 0).
        using (var read = after(image => image.Flip()))
            Assert.Equal(new[] { colour(3), colour(1) }, new[] { read.Argb(0, 0), read.Argb(1, 1) });
        using (var read = after(image => image.Mirror()))
            Assert.Equal(new[] { colour(2), colour(3) }, new[] { read.Argb(0, 0), read.Argb(2, 1) });
        using (var read = after(image => image.Negative()))
            Assert.Equal(Color.Cyan.ToArgb(), read.Argb(0, 0));
        // Clockwise gives 2 x 3 with new (x, y) = old (y, 1 - x): (0, 0) from (0, 1) yellow, (1,
        // 0) from (0, 0) red, (1, 2) from (2, 0) blue.
        using (var read = after(image => image.RotateRight()))
        {
            Assert.Equal(new Size(2, 3), read.Size);
            Assert.Equal(new[] { colour(3), colour(0), colour(2) }, new[] { read.Argb(0, 0), read.Argb(1, 0), read.Argb(1, 2) });
        }
        // Anticlockwise, new (x, y) = old (2 - y, x): (0, 0) from (2, 0) blue, (1, 2) from (0, 1)
        // yellow.
        using (var read = after(image => image.RotateLeft()))
        {
            Assert.Equal(new Size(2, 3), read.Size);
            Assert.Equal(new[] { colour(2), colour(3) }, new[] { read.Argb(0, 0), read.Argb(1, 2) });
        }
        using (var read = after(image => image.ConvertToGrayScale()))
        {
            Color c = read.GetPixel(2, 0);
            Assert.True(c.R == c.G && c.G == c.B);
        }
        // With the last argument false the canvas turns to 2 x 3; true keeps 3 x 2.
        using (var read = after(image => image.Rotate(90, InterpolationMethodEnum.IM_BILINEAR, OverflowMethodEnum.OM_BACKGROUND, false)))
            Assert.Equal(new Size(2, 3), read.Size);
        using (var read = after(image => image.Rotate(90, InterpolationMethodEnum.IM_BILINEAR, OverflowMethodEnum.OM_BACKGROUND, true)))
            Assert.Equal(new Size(3, 2), read.Size);

        var source = SixColours();
        var piece = new ImageObject();
        // From corner (1, 0) with arguments 3 and 2 the piece is 2 x 2, columns 1 and 2 of both
        // rows: lime at (0, 0), magenta at (1, 1).
        source.Crop(1, 0, 3, 2, ref piece);
        using (var read = Pages.Read(piece))
        {
            Assert.Equal(new Size(2, 2), read.Size);
            Assert.Equal(new[] { colour(1), colour(5) }, new[] { read.Argb(0, 0), read.Argb(1, 1) });
        }
    }

    static int Dark(Bitmap bitmap)
    {
        int dark = 0;
        for (int y = 0; y < bitmap.Height; y++)
            for (int x = 0; x < bitmap.Width; x++)
                if (bitmap.GetPixel(x, y).R < 128)
                    dark++;
        return dark;
    }

    [Fact]
    public void CleanUpBinarizesRemovesSpecklesAndChangesLevels()
    {
        // Every method must split levels 60 and 200 at the same column: black for 0 to 3, white
        // for 4 to 11.
        foreach (BinarizationMethodEnum method in Enum.GetValues(typeof(BinarizationMethodEnum)))
        {
            // a third of the page at level 60, the rest at 200
            var image = Pages.Load(12, 4, (x, y) => x < 4 ? Color.FromArgb(60, 60, 60) : Color.FromArgb(200, 200, 200));
            image.Binarize(method);
            using (var read = Pages.Read(image))
                for (int x = 0; x < 12; x++)
                    Assert.True(read.Argb(x, 1) == (x < 4 ? Color.Black : Color.White).ToArgb(), method + " at " + x);
        }

        var speckled = Pages.Load(9, 9, (x, y) => x == 4 && y == 4 ? Color.Black : Color.White);
        speckled.Despeckle(3);
        using (var read = Pages.Read(speckled))
            Assert.Equal(0, Dark(read));

        // The square has 36 dark pixels: Dilate must leave 1 to 35, shrinking the black, and Erode
        // 37 or more, growing it.
        Func<int, int, Color> square = (x, y) => x >= 7 && x < 13 && y >= 7 && y < 13 ? Color.Black : Color.White;
        var dilated = Pages.Load(20, 20, square);
        dilated.Dilate(3);
        var eroded = Pages.Load(20, 20, square);
        eroded.Erode(3);
        using (var read = Pages.Read(dilated))
            Assert.InRange(Dark(read), 1, 35);
        using (var read = Pages.Read(eroded))
            Assert.InRange(Dark(read), 37, 400);

        var brightened = Pages.Load(4, 4, (x, y) => Color.FromArgb(100, 100, 100));
        // Brightness 30 at unchanged contrast must lift level 100 above 110.
        brightened.ChangeBrightnessContrast(30, 0);
        using (var read = Pages.Read(brightened))
            Assert.True(read.GetPixel(1, 1).R > 110);
    }

    [Fact]
    public void InspectMeasuresBlanknessLightnessColourAndSkew()
    {
        bool answer = false;
        // 16 of 1600 pixels are black, so the mean is 1584 x 255 / 1600 = 252.45.
        Func<int, int, Color> marked = (x, y) => x >= 5 && x < 9 && y >= 5 && y < 9 ? Color.Black : Color.White;
        var page = Pages.Load(40, 40, marked); // mean level 252.45
        // The whole page holds the mark; the rectangle given by 20, 20, 40, 40 starts past column
        // and row 8, so it misses the mark.
        page.IsBlank(5, ref answer);
        Assert.False(answer);
        page.IsBlankRect(5, 20, 20, 40, 40, ref answer);
        Assert.True(answer);
        // Both compare the mean with the threshold: 252.45 lies above 250 and below 254, so each
        // answers yes for one value and no for the other.
        page.TooLight(250, ref answer);
        Assert.True(answer);
        page.TooLight(254, ref answer);
        Assert.False(answer);
        page.TooDark(254, ref answer);
        Assert.True(answer);
        page.TooDark(250, ref answer);
        Assert.False(answer);

        var colour = SixColours();
        colour.IsGrayScale(ref answer);
        Assert.False(answer);
        colour.ConvertToGrayScale();
        colour.IsGrayScale(ref answer);
        Assert.True(answer);

        var lines = Pages.Load(300, 300, (x, y) => x > 30 && x < 270 && y % 20 < 3 ? Color.Black : Color.White);
        lines.Rotate(4, InterpolationMethodEnum.IM_BILINEAR, OverflowMethodEnum.OM_BACKGROUND, false);
        float angle = 0;
        lines.GetSkewAngle(ref angle);
        Assert.InRange(angle, -5, -3); // ImageMagick's deskew angle: negative for a page turned clockwise
    }

    [Fact]
    public void FramesAndFailuresKeepTheirErrorText()
    {
        var image = new ImageObject();
        // With nothing loaded a transform throws and leaves its reason as error text.
        Assert.Throws<COMException>(() => image.Flip());
        Assert.Contains("No image", Pages.ErrorText(image));

        image = SixColours();
        image.SetFrame(0);
        // A single-frame image has frame 0 only; the refused SetFrame still records error text.
        Assert.Throws<ArgumentException>(() => image.SetFrame(1));
        Assert.Contains("out of range", Pages.ErrorText(image));
    }
}
