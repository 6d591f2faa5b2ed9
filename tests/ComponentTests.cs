/*
 * Writes multi-page TIFFs whose pages differ only in width and reads the widths back through
 * System.Drawing, so page order after each collection or file operation shows as a list of
 * numbers. Licence refusal and the viewer, scanner and annotation calls are checked as well.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BelreBex;
using Xunit;

public class ComponentTests
{
    /// <summary>A one-colour page whose width tells it apart.</summary>
    static ImageObject Page(int width) => Pages.Load(width, 8, (x, y) => Color.Gray);

    /// <summary>The widths of a multi-page TIFF's pages, in order.</summary>
    static int[] PageWidths(string path)
    {
        // Selecting frame i makes Width report page i, so the widths come out in file order.
        using (var read = Pages.Read(path))
            return Enumerable.Range(0, read.GetFrameCount(FrameDimension.Page)).Select(i =>
            {
                read.SelectActiveFrame(FrameDimension.Page, i);
                return read.Width;
            }).ToArray();
    }

    /// <summary>A five-page TIFF of widths 10 to 50, written by the collection.</summary>
    static string FivePages()
    {
        var collection = new ImageObjectCollection();
        foreach (int width in new[] { 10, 20, 30, 40, 50 })
            collection.Add(Page(width));
        string path = Pages.TempFile(".tif");
        collection.SaveToFileTIFF(path, TIFFCompressionEnum.TIFFC_LZW);
        return path;
    }

    [Fact]
    public void CollectionSavesItsItemsAsPagesInOrder()
    {
        var collection = new ImageObjectCollection();
        var second = Page(20);
        collection.Add(Page(10));
        collection.Add(second);
        collection.Add(Page(30));
        // Traced: the three adds give 10, 20, 30; Insert(0) gives 40, 10, 20, 30; Remove by
        // reference drops 20; RemoveAt(1) drops 10; Insert(2) appends 50. Index 3 is then past the
        // end.
        collection.Insert(0, Page(40));
        collection.Remove(second);
        collection.RemoveAt(1);
        collection.Insert(2, Page(50));
        string path = Pages.TempFile(".tif");
        collection.SaveToFileTIFF(path, TIFFCompressionEnum.TIFFC_PACKBITS);
        Assert.Equal(new[] { 40, 30, 50 }, PageWidths(path));
        Assert.Throws<ArgumentException>(() => collection.RemoveAt(3));
    }

    [Fact]
    public void TIFFUtilsSplitMergeAndDeletePages()
    {
        var utils = new TIFFUtils();
        string source = FivePages(), first = Pages.TempFile(".tif"), second = Pages.TempFile(".tif");
        // The number counts the pages that go to the first file.
        utils.SplitByPage(source, 2, first, second);
        Assert.Equal(new[] { 10, 20 }, PageWidths(first));
        Assert.Equal(new[] { 30, 40, 50 }, PageWidths(second));

        string names = Pages.TempFile("-%d.tif");
        // List entries are zero-based page numbers and %d is the one-based file number: "0" makes
        // file 1, "2-4" makes file 2, and page 1 lands in neither.
        utils.SplitByPages(source, names, "0,2-4");
        Assert.Equal(new[] { 10 }, PageWidths(names.Replace("%d", "1")));
        Assert.Equal(new[] { 30, 40, 50 }, PageWidths(names.Replace("%d", "2")));

        names = Pages.TempFile("-%d.tif");
        // Five pages in portions of two give files 1 to 3, the last holding one page.
        utils.SplitToPortions(source, names, 2);
        Assert.Equal(new[] { 10, 20 }, PageWidths(names.Replace("%d", "1")));
        Assert.Equal(new[] { 50 }, PageWidths(names.Replace("%d", "3")));
        Assert.False(File.Exists(names.Replace("%d", "4")));

        // Merge appends the second file's pages to the first in place; DeletePage counts from
        // zero, so 1 drops width 20.
        utils.Merge(first, second);
        Assert.Equal(new[] { 10, 20, 30, 40, 50 }, PageWidths(first));
        utils.DeletePage(first, 1);
        Assert.Equal(new[] { 10, 30, 40, 50 }, PageWidths(first));

        // Four pages leave index 4 past the end; for the five-page source, a split count of 5 and
        // a range reaching 5 are refused too.
        Assert.Throws<ArgumentException>(() => utils.DeletePage(first, 4));
        Assert.Throws<ArgumentException>(() => utils.SplitByPage(source, 5, first, second));
        Assert.Throws<ArgumentException>(() => utils.SplitByPages(source, names, "1-5"));
    }

    [Fact]
    public void LicenceIsRefusedAndTheTrialStays()
    {
        var licence = new LicManager();
        Assert.Throws<COMException>(() => licence.AddLicenseKey("KEY"));
        Assert.Throws<COMException>(() => licence.SetActivationCode("CODE"));
        string error = null, link = null;
        // Online activation reports its refusal through the ref string instead of throwing.
        licence.ActivateLicenseOnline("KEY", ref error);
        Assert.Contains("refused", error);
        Assert.Throws<COMException>(() => licence.GetActivationLink("KEY", ref link));

        var image = new ImageObject();
        Assert.Throws<COMException>(() => image.LoadFromFile(Pages.TempFile(".png"), 0));
        Assert.Contains("trial", Pages.ErrorText(image));
    }

    [Fact]
    public void ViewerScannerAndAnnotationCallsReachTheComponent()
    {
        // No assertions: the test passes as long as none of these calls throws.
        var viewer = new ImageViewer();
        viewer.ZoomIn();
        viewer.ZoomOut();
        viewer.ResetPages();
        viewer.Refresh();
        new Twain().Acquire();
        var annotations = new AnnotationCollection();
        annotations.AddLine(0, 0, 10, 10, 0xFF, 0);
        annotations.AddRectangle(1, 1, 5, 5, 0xFF00, 0);
        annotations.Clear();
    }
}
