/*
 * Checks the viewer's event provider against a small connection point that records advises: the
 * provider looks up the point for the events interface, advises one sink when the first handler is
 * added, forwards calls on that sink to the handlers, and unadvises once the last handler is
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using BelreBex;
using Xunit;

public class ViewerEventTests
{
    /// <summary>A viewer's connection point, as the native viewer keeps one: it holds the advised sinks.</summary>
    class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
    {
        /// <summary>
        /// Advised sinks by cookie; Unadvise removes the entry and logs the cookie in Unadvised.
        /// </summary>
        public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
        public readonly List<int> Unadvised = new List<int>();
        public Guid Found;
        /// <summary>
        /// Cookies start at 41, as Advise pre-increments.
        /// </summary>
        int next = 40;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Found = riid; ppCP = this; }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
        public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = this;
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++next; Sinks[pdwCookie] = pUnkSink; }
        public void Unadvise(int dwCookie) { Unadvised.Add(dwCookie); Sinks.Remove(dwCookie); }
        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
    }

    [Fact]
    public void ViewerEventsReachTheirHandlersUntilTheLastOneIsRemoved()
    {
        var point = new ConnectionPoint();
        var provider = new _IImageViewerEvents_EventProvider(point);
        var downs = new List<int[]>();
        int loaded = 0;
        _IImageViewerEvents_MouseDownEventHandler down = (x, y, imgx, imgy) => downs.Add(new[] { x, y, imgx, imgy });
        _IImageViewerEvents_ImageLoadedEventHandler onLoaded = () => loaded++;

        provider.MouseDown += down;
        Assert.Equal(typeof(_IImageViewerEvents).GUID, point.Found);
        var cookie = Assert.Single(point.Sinks.Keys);
        provider.ImageLoaded += onLoaded;
        // A second event shares the existing sink rather than advising again.
        Assert.Single(point.Sinks);

        var sink = (_IImageViewerEvents)point.Sinks[cookie];
        sink.MouseDown(1, 2, 3, 4);
        // MouseUp has no handler and must pass without error.
        sink.MouseUp(5, 6, 7, 8);
        sink.ImageLoaded();
        Assert.Equal(new[] { 1, 2, 3, 4 }, Assert.Single(downs));
        Assert.Equal(1, loaded);

        provider.MouseDown -= down;
        // ImageLoaded still has a handler, so the sink stays advised.
        Assert.Empty(point.Unadvised);
        provider.ImageLoaded -= onLoaded;
        Assert.Equal(new[] { cookie }, point.Unadvised);
        Assert.Empty(point.Sinks);
    }
}
