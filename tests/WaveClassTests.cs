/*
 * Tests CWaveClass through IWaveClass against a StandIn, which each test starts on a free loopback
 * port and stops when it is disposed. Every test first calls connect for a session string and then
 * passes the target and that session to each later call. Lists are read by index: a Get...Count
 * call gives the range of zero-based indexes for the matching Get...Info, which fills a
 * caller-created info object. Media types that were created or deleted are checked after a fresh
 * connect. Failures come back as strings: "fail" from connect, "Fail" from the status calls, and
 * "fail: " plus a message from the media type calls.
 */
using PritaNo;
using Xunit;

public class WaveClassTests
{
    /// <summary>
    /// Builds a complete media type for the create tests, which pick the category and may null out
    /// one field. Multi-valued fields are single-space-separated, the form in which the info calls
    /// return them.
    /// </summary>
    private static CNewMediaType NewPaper(string categoryKey)
    {
        CNewMediaType paper = new CNewMediaType();
        paper._mediaTypeName = "Test paper";
        paper._mediaTypeCategoryKey = categoryKey;
        paper._mediaDeliveryAllowed = "TopDeliveryTray CopyDeliveryTray";
        paper._mediaFinishingAllowed = "Cut";
        paper._markerUnitElevationPreferred = "SafeMode";
        paper._vacuumIntensityPreferred = "Medium";
        return paper;
    }

    [Fact]
    public void ConnectOpensASessionAndDisconnectClosesIt()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            // The session string is what every later call on this target uses to refer to the
            // connection.
            string session = wave.connect(printer.Target);
            Assert.StartsWith("wave-session-", session);
            Assert.Equal("idle", wave.getStatus(printer.Target, session));

            wave.disconnect(printer.Target, session);

            // Once disconnected, the old session gets the same "Fail" answer as a string that was
            // never a session.
            Assert.Equal("Fail", wave.getStatus(printer.Target, session));
            Assert.Equal("Fail", wave.getStatusReason(printer.Target, "no such session"));
        }
    }

    [Fact]
    public void ConnectFailsWhereNothingListens()
    {
        string target;
        using (StandIn printer = new StandIn())
            target = printer.Target;
        Assert.Equal("fail", new CWaveClass().connect(target));
    }

    [Fact]
    public void StatusGivesStateAndFirstReason()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            string state = null, reason = null;

            // This overload fills both state and reason in one call, and the two single-value
            // calls below must give the same answers.
            wave.getStatus(printer.Target, session, ref state, ref reason);

            Assert.Equal("idle", state);
            Assert.Equal("media-low-warning", reason);
            Assert.Equal("idle", wave.getStatus(printer.Target, session));
            Assert.Equal("media-low-warning", wave.getStatusReason(printer.Target, session));
        }
    }

    [Fact]
    public void PrinterInfoDescribesThePrinter()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CPrinterInfo info = new CPrinterInfo();

            wave.getPrinterInfo(printer.Target, session, info);

            Assert.Equal("standin-1", info._printerName);
            Assert.Equal("Stand-in wide format printer", info._printerMakeAndModel);
            Assert.Equal("1.0", info._printerVersion);
        }
    }

    [Fact]
    public void InkUnitsAreReadRightAfterConnect()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CMarkerUnitInfo ink = new CMarkerUnitInfo();

            Assert.Equal(4, wave.GetMarkerUnitCount(printer.Target, session));
            // With four units, index 1 is the second one, because indexes start at 0.
            wave.GetMUI(printer.Target, session, ink, 1);

            Assert.Equal("Magenta", ink._markerFeederSupplyName);
            Assert.Equal(65, ink._markerSupplyLevel);
            Assert.Equal("ready", ink._markerFeederState);
            // The colour comes back as separate R, G and B ints, which are compared here as one
            // array.
            Assert.Equal(new[] { 255, 0, 255 }, new[] { ink._markerFeederSupplyColorR, ink._markerFeederSupplyColorG, ink._markerFeederSupplyColorB });
        }
    }

    [Fact]
    public void MediaFeedersGiveTheirSupplyOnlyWhenLoaded()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CMediaInfo loaded = new CMediaInfo(), empty = new CMediaInfo();

            Assert.Equal(2, wave.GetMediaFeederCount(printer.Target, session));
            wave.GetMediaFeederInfo(printer.Target, session, loaded, 0);
            wave.GetMediaFeederInfo(printer.Target, session, empty, 1);

            Assert.Equal("Roll", loaded._mediaFeederType);
            Assert.Equal("Glossy photo paper", loaded._mediaSupplyName);
            Assert.Equal("supply-1", loaded._mediaSupplyKey);
            Assert.Equal("Empty", empty._mediaFeederState);
            // An empty feeder reports a single space for its supply name and key, not null or an
            // empty string.
            Assert.Equal(" ", empty._mediaSupplyName);
            Assert.Equal(" ", empty._mediaSupplyKey);
        }
    }

    [Fact]
    public void MediaCategoriesJoinTheirValuesAndSpellOutComparisons()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CMediaCategoryInfo paper = new CMediaCategoryInfo(), banner = new CMediaCategoryInfo();

            Assert.Equal(2, wave.GetMediaCategoryCount(printer.Target, session));
            wave.GetMediaCategoryInfo(printer.Target, session, paper, 0);
            wave.GetMediaCategoryInfo(printer.Target, session, banner, 1);

            // The name is composed from the category, its comparison spelled out as <= or >=, and
            // its weight limit with unit.
            Assert.Equal("Paper <= 200 g/m²", paper._mediaCategoryName);
            Assert.Equal("Banner >= 400 g/m²", banner._mediaCategoryName);
            Assert.Equal("cat-paper", paper._mediaCategoryKey);
            // Supported and allowed lists come back joined by single spaces.
            Assert.Equal("TopDeliveryTray CopyDeliveryTray", paper._mediaCategoryUse._mediaDeliverySupported);
            Assert.Equal("Cut Fold", paper._mediaCategoryUse._mediaFinishingSupported);
            Assert.Equal("EngineControlled SafeMode", paper._mediaCategoryUse._markerUnitElevationAllowed);
            Assert.Equal("SafeMode", paper._mediaCategoryUse._markerUnitElevationPreferred);
            Assert.Equal("Low", paper._mediaCategoryUse._vacuumIntensityPreferred);
        }
    }

    [Fact]
    public void MediaTypesAreListed()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CMediaTypeInfo vinyl = new CMediaTypeInfo();

            Assert.Equal(2, wave.GetMediaTypeCount(printer.Target, session));
            wave.GetMediaTypeInfo(printer.Target, session, vinyl, 1);

            Assert.Equal("type-vinyl", vinyl._mediaTypeId);
            Assert.Equal("cat-banner", vinyl._mediaTypeCategoryKey);
            // Enabled is an int flag, and it is 0 for the second type.
            Assert.Equal(0, vinyl._mediaTypeEnabled);
            Assert.Equal("SafeMode", vinyl._mediaTypeUse._markerUnitElevationPreferred);
            Assert.Equal("High", vinyl._mediaTypeUse._vacuumIntensityPreferred);
        }
    }

    [Fact]
    public void CreatedMediaTypeShowsAfterANewConnect()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            // The session used for the create is discarded. The next connect gives the session
            // that sees the new type.
            string key = wave.CreateMediaType(printer.Target, wave.connect(printer.Target), NewPaper("cat-paper"));
            string session = wave.connect(printer.Target);
            CMediaTypeInfo created = new CMediaTypeInfo();

            // The count grows from 2 to 3 and the new type sits at index 2, after the types listed
            // before it.
            Assert.Equal(3, wave.GetMediaTypeCount(printer.Target, session));
            wave.GetMediaTypeInfo(printer.Target, session, created, 2);

            // On success, CreateMediaType returns the new type's id.
            Assert.Equal(key, created._mediaTypeId);
            Assert.Equal("Test paper", created._mediaTypeName);
            Assert.Equal("cat-paper", created._mediaTypeCategoryKey);
            // The fields of CNewMediaType come back under _mediaTypeUse, and _mediaDeliveryAllowed
            // reads as _mediaDeliverySupported.
            Assert.Equal("TopDeliveryTray CopyDeliveryTray", created._mediaTypeUse._mediaDeliverySupported);
            Assert.Equal("SafeMode", created._mediaTypeUse._markerUnitElevationPreferred);
            Assert.Equal("Medium", created._mediaTypeUse._vacuumIntensityPreferred);
        }
    }

    [Fact]
    public void CreateMediaTypeFailsForANullFieldOrAnUnknownCategory()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CNewMediaType noFinishing = NewPaper("cat-paper");
            noFinishing._mediaFinishingAllowed = null;

            // A null field only has to produce the "fail: " prefix, while an unknown category must
            // give this exact message naming the key.
            Assert.StartsWith("fail: ", wave.CreateMediaType(printer.Target, session, noFinishing));
            Assert.Equal("fail: Unknown media category key cat-none", wave.CreateMediaType(printer.Target, session, NewPaper("cat-none")));
        }
    }

    [Fact]
    public void DeletedMediaTypeIsGoneAfterANewConnect()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            string key = wave.CreateMediaType(printer.Target, session, NewPaper("cat-banner"));

            // An empty string means the delete succeeded, and a second delete of the same key
            // fails.
            Assert.Equal("", wave.DeleteMediaType(printer.Target, session, key));
            Assert.StartsWith("fail: ", wave.DeleteMediaType(printer.Target, session, key));

            session = wave.connect(printer.Target);
            // After reconnecting, the count is back to the 2 it was before the create.
            Assert.Equal(2, wave.GetMediaTypeCount(printer.Target, session));
        }
    }

    [Fact]
    public void MediaSizesListRollsThenSheets()
    {
        using (StandIn printer = new StandIn())
        {
            IWaveClass wave = new CWaveClass();
            string session = wave.connect(printer.Target);
            CMediaSizeInfo roll = new CMediaSizeInfo(), sheet = new CMediaSizeInfo();

            // Rolls are listed before sheets, so index 1 is the last roll and index 2 the first
            // sheet.
            Assert.Equal(4, wave.GetMediaSizeCount(printer.Target, session));
            wave.GetMediaSizeInfo(printer.Target, session, roll, 1);
            wave.GetMediaSizeInfo(printer.Target, session, sheet, 2);

            Assert.Equal("roll-914", roll._mediaSizeKey);
            Assert.Equal(914, roll._mediaSizeWidth);
            // A roll reports a height of 0, while a sheet such as A4 carries both dimensions, 210
            // by 297.
            Assert.Equal(0, roll._mediaSizeHeight);
            Assert.Equal("A4", sheet._mediaSizeName);
            Assert.Equal(210, sheet._mediaSizeWidth);
            Assert.Equal(297, sheet._mediaSizeHeight);
        }
    }
}
