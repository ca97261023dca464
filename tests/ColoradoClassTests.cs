/*
 * Exercises the ColoradoManagedDLL client through IColoradoClass against a StandIn, expecting the
 * names and numbers that ColoradoController seeds and derives in its Settings. Each test opens its
 * own StandIn and passes controller.Target plus the session from connect to every call. Categories
 * and elements are addressed by index in the order ColoradoController adds them, and created or
 * updated elements are read back over a second connection. Tests that pass no release expect the
 * 1.2 settings.
 */
using ColoradoManagedDLL;
using Xunit;

public class ColoradoClassTests
{
    /// <summary>
    /// Builds a new element for CreateMediaType with only a few settings set, each to a value none
    /// of the seeded media carry, so a readback shows whether it was sent and stored.
    /// </summary>
    private static CNewMediaType NewVinyl(string categoryGUID)
    {
        CNewMediaType vinyl = new CNewMediaType();
        vinyl._mediaCatalogName = "Test vinyl";
        vinyl._mediaCatalogCategoryGUID = categoryGUID;
        vinyl._mediaCatalogUse = new CMediaUse();
        vinyl._mediaCatalogUse.PrinterPlatenTemperature_1_pass = 44.5;
        // A whole number, so it reads as Int32 too; only tests that set a fractional pass value
        // expect AdvanceCorrection to be rejected.
        vinyl._mediaCatalogUse.AdvanceCorrection_1_pass = 2;
        vinyl._mediaCatalogUse.AutomaticAdvanceCorrection = "On";
        vinyl._mediaCatalogUse.WindingTension = "Low";
        vinyl._mediaCatalogUse.ManualLoading = true;
        // Expected back as 0 when PrinterVersion is left alone and as 7 when it is 1, so this
        // field shows which set of keys the library sent.
        vinyl._mediaCatalogUse.InputDancerReferenceForce = 7;
        return vinyl;
    }

    /// <summary>
    /// Index 0 is the vinyl category ColoradoController adds first; its GUID is new for every
    /// controller, so tests fetch it instead of writing it in.
    /// </summary>
    private static string FirstCategoryGUID(IColoradoClass colorado, string target, string session)
    {
        CMediaCategoryInfo category = new CMediaCategoryInfo();
        colorado.GetMediaCategoryInfo(target, session, category, 0);
        return category._mediaCategoryGUID;
    }

    private static CMediaTypeInfo LastElementAfterANewConnect(string target)
    {
        IColoradoClass colorado = new CColoradoClass();
        string session = colorado.connect(target);
        CMediaTypeInfo element = new CMediaTypeInfo();
        // Uses its own client object and session; count minus one is the last element, where
        // ColoradoController appends a created one, and in UpdatedElementIsStored the edited
        // element is already the last of the two seeded ones.
        colorado.GetMediaTypeInfo(target, session, element, colorado.GetMediaTypeCount(target, session) - 1);
        return element;
    }

    [Fact]
    public void ConnectOpensASessionAndDisconnectClosesIt()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            Assert.NotEqual("fail", session);
            Assert.Equal("Idle", colorado.getStatus(controller.Target, session));

            colorado.disconnect(controller.Target, session);

            // CloseClientSession removed the handle, so GetPrinterState now draws a SOAP fault,
            // which getStatus is expected to report as "Fail".
            Assert.Equal("Fail", colorado.getStatus(controller.Target, session));
        }
    }

    [Fact]
    public void StatusGivesStateAndReason()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            string state = null, reason = null;

            colorado.getStatus(controller.Target, session, ref state, ref reason);

            Assert.Equal("Idle", state);
            // The stand-in's idle controller has no media setting errors.
            Assert.Equal("", reason);
            Assert.Equal("Idle", colorado.getStatus(controller.Target, session));
            Assert.Equal("", colorado.getStatusReason(controller.Target, session));
        }
    }

    [Fact]
    public void MediaCategoriesCarryTheirSettings()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CMediaCategoryInfo film = new CMediaCategoryInfo();

            Assert.Equal(2, colorado.GetMediaCategoryCount(controller.Target, session));
            colorado.GetMediaCategoryInfo(controller.Target, session, film, 1);

            Assert.Equal("Backlit film", film._mediaCategoryName);
            Assert.Equal(50, film._mediaCategoryUse.PrinterPlatenTemperature_16_pass);
            // ThroughCurePower is the category's power plus 10: 75 + 10 = 85.
            Assert.Equal(85, film._mediaCategoryUse.ThroughCurePower_2_pass);
            // Settings writes 0.25 as a Double only for release 1.2; the other releases write
            // Int32 1.
            Assert.Equal(0.25, film._mediaCategoryUse.AdvanceCorrection_8_pass_highDensity);
            // VacuumPower.n is n times 20, so fan 5 gives 100.
            Assert.Equal(100, film._mediaCategoryUse.VacuumPower_5);
            // RobustBacklit and LeaveAtEndOfRoll exist only in 1.2 settings; RobustBacklit carries
            // the film's backlit flag, true.
            Assert.True(film._mediaCategoryUse.RobustBacklit);
            Assert.Equal(500, film._mediaCategoryUse.LeaveAtEndOfRoll);
        }
    }

    [Fact]
    public void MediaElementsCarryTheirSettings()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CMediaTypeInfo gloss = new CMediaTypeInfo();

            Assert.Equal(2, colorado.GetMediaTypeCount(controller.Target, session));
            colorado.GetMediaTypeInfo(controller.Target, session, gloss, 0);

            Assert.Equal("Gloss vinyl 100 um", gloss._mediaCatalogName);
            Assert.Equal(FirstCategoryGUID(colorado, controller.Target, session), gloss._mediaCatalogCategoryGUID);
            Assert.Equal(1, gloss._mediaCatalogEnabled);
            Assert.Equal(46, gloss._mediaCatalogUse.PrinterPlatenTemperature_1_pass);
            Assert.Equal(62, gloss._mediaCatalogUse.PrecurePower_4_pass);
            Assert.Equal("Normal", gloss._mediaCatalogUse.CarriageElevation);
            Assert.True(gloss._mediaCatalogUse.AutomaticMediaJogging);
            Assert.Equal(30, gloss._mediaCatalogUse.FixationDuration);
        }
    }

    [Fact]
    public void CreatedElementIsStoredWithTheKeysOfPrinterVersion0()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            string category = FirstCategoryGUID(colorado, controller.Target, session);
            Assert.Equal(2, colorado.GetMediaTypeCount(controller.Target, session));

            string guid = colorado.CreateMediaType(controller.Target, session, NewVinyl(category));

            Assert.Equal(3, colorado.GetMediaTypeCount(controller.Target, session));

            CMediaTypeInfo created = LastElementAfterANewConnect(controller.Target);
            Assert.Equal(guid, created._mediaCatalogGUID);
            Assert.Equal(category, created._mediaCatalogCategoryGUID);
            Assert.Equal("Test vinyl", created._mediaCatalogName);
            Assert.Equal(44.5, created._mediaCatalogUse.PrinterPlatenTemperature_1_pass);
            Assert.Equal("Low", created._mediaCatalogUse.WindingTension);
            Assert.True(created._mediaCatalogUse.ManualLoading);
            // ColoradoController stores MediaSettings exactly as sent, so this expected 0, not
            // NewVinyl's 7, means the library is expected not to send InputDancerReferenceForce
            // under the default PrinterVersion.
            Assert.Equal(0, created._mediaCatalogUse.InputDancerReferenceForce);
        }
    }

    [Fact]
    public void PrinterVersion1SendsItsOwnKeys()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CNewMediaType vinyl = NewVinyl(FirstCategoryGUID(colorado, controller.Target, session));
            vinyl._mediaCatalogUse.PrinterVersion = 1;
            vinyl._mediaCatalogUse.WindingTension = null;

            colorado.CreateMediaType(controller.Target, session, vinyl);

            CMediaTypeInfo created = LastElementAfterANewConnect(controller.Target);
            // Under PrinterVersion 1 the expected keys differ: InputDancerReferenceForce arrives
            // as 7, while ManualLoading, set true by NewVinyl, is expected not to arrive and reads
            // back false.
            Assert.Equal(7, created._mediaCatalogUse.InputDancerReferenceForce);
            Assert.False(created._mediaCatalogUse.ManualLoading);
            Assert.Null(created._mediaCatalogUse.WindingTension);
        }
    }

    [Theory]
    [InlineData("1.1", "fail: Value '2.5' is not a valid Int32")]
    [InlineData("1.2", null)]
    public void AdvanceCorrectionIsSentAsInt32BelowR1_2(string release, string expected)
    {
        using (StandIn controller = new StandIn(release))
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CNewMediaType vinyl = NewVinyl(FirstCategoryGUID(colorado, controller.Target, session));
            // ColoradoController parses each value as the type the request declares, so on 1.1
            // only this 2.5 fails, given that the library is expected to declare AdvanceCorrection
            // as Int32 below 1.2.
            vinyl._mediaCatalogUse.AdvanceCorrection_4_pass = 2.5;

            string result = colorado.CreateMediaType(controller.Target, session, vinyl);

            // On 1.2 the create is expected to succeed and return the GUID of the element it
            // appended, read back here as the last one.
            Assert.Equal(expected ?? LastElementAfterANewConnect(controller.Target)._mediaCatalogGUID, result);
        }
    }

    [Fact]
    public void CreateJoinsTheControllersErrors()
    {
        using (StandIn controller = new StandIn("1.1"))
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CNewMediaType vinyl = NewVinyl("no such category");
            vinyl._mediaCatalogUse.AdvanceCorrection_1_pass = 0.5;

            // Check lists the category error before the value errors; the expected text joins the
            // messages with a newline after one "fail: " prefix, without keys.
            Assert.Equal("fail: Unknown media category\nValue '0.5' is not a valid Int32", colorado.CreateMediaType(controller.Target, session, vinyl));
            // The category is still unknown, so a fail is expected whatever the null value does;
            // the assertion only needs a "fail: " text back.
            vinyl._mediaCatalogUse.AutomaticAdvanceCorrection = null;
            Assert.StartsWith("fail: ", colorado.CreateMediaType(controller.Target, session, vinyl));
        }
    }

    [Fact]
    public void UpdatedElementIsStored()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CMediaTypeInfo element = new CMediaTypeInfo();
            colorado.GetMediaTypeInfo(controller.Target, session, element, 1);
            element._mediaCatalogName = "Day-night film, cooler";
            element._mediaCatalogUse.PrinterPlatenTemperature_2_pass = 40.5;

            Assert.Equal("True", colorado.UpdateMediaType(controller.Target, session, element));

            CMediaTypeInfo listed = new CMediaTypeInfo();
            colorado.GetMediaTypeInfo(controller.Target, session, listed, 1);
            Assert.Equal("Day-night film, cooler", listed._mediaCatalogName);

            CMediaTypeInfo updated = LastElementAfterANewConnect(controller.Target);
            Assert.Equal("Day-night film, cooler", updated._mediaCatalogName);
            Assert.Equal(40.5, updated._mediaCatalogUse.PrinterPlatenTemperature_2_pass);
            // UpdateMediaElement replaces the whole stored MediaSettings with the one sent, so the
            // seeded 52.5 survives only because it was read into element and sent back with the
            // 40.5.
            Assert.Equal(52.5, updated._mediaCatalogUse.PrinterPlatenTemperature_1_pass);
        }
    }

    [Fact]
    public void UpdateJoinsTheControllersErrorsWithTheirKeys()
    {
        using (StandIn controller = new StandIn("1.1.1"))
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CMediaTypeInfo element = new CMediaTypeInfo();
            colorado.GetMediaTypeInfo(controller.Target, session, element, 0);
            // An unknown GUID plus a fractional AdvanceCorrection on 1.1.1 give two errors:
            // Check's value error first, then the unknown-element error UpdateMediaElement adds
            // after it.
            element._mediaCatalogGUID = "no such element";
            element._mediaCatalogUse.AdvanceCorrection_16_pass = 1.5;

            // Unlike create, update errors are expected with ": " and the controller's key
            // appended to each message.
            Assert.Equal("fail: Value '1.5' is not a valid Int32: AdvanceCorrection.16_pass\nUnknown media element: GUID",
                         colorado.UpdateMediaType(controller.Target, session, element));
        }
    }

    [Fact]
    public void DeletedElementIsGone()
    {
        using (StandIn controller = new StandIn())
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);
            CMediaTypeInfo element = new CMediaTypeInfo();
            colorado.GetMediaTypeInfo(controller.Target, session, element, 0);

            Assert.Equal("", colorado.DeleteMediaType(controller.Target, session, element._mediaCatalogGUID));

            Assert.Equal(1, colorado.GetMediaTypeCount(controller.Target, session));
            Assert.Equal("Day-night film", LastElementAfterANewConnect(controller.Target)._mediaCatalogName);
            // The same GUID is no longer in the list, so ColoradoController answers with its
            // unknown media element error, expected behind "fail: ".
            Assert.Equal("fail: Unknown media element", colorado.DeleteMediaType(controller.Target, session, element._mediaCatalogGUID));
        }
    }

    [Theory]
    [InlineData("1.1", ControllerVersion.R1_1)]
    [InlineData("1.1.1", ControllerVersion.R1_1_1)]
    [InlineData("1.2", ControllerVersion.R1_2)]
    public void VersionsAreTheLibrarysAndTheDetectedControllers(string release, ControllerVersion expected)
    {
        using (StandIn controller = new StandIn(release))
        {
            IColoradoClass colorado = new CColoradoClass();
            string session = colorado.connect(controller.Target);

            Assert.Equal(34, colorado.GetDLLVersion());
            // In ColoradoController the release changes nothing but the settings it seeds, so the
            // detected version can come only from the keys and types of the media it reports.
            Assert.Equal((int)expected, colorado.GetControllerVersion(session));
        }
    }
}
