/*
 * Tests PrinterConfiguration in two ways: through Main, whose console text RunMain captures, and
 * through GetQualityCount followed by GetQualitySet. GetQualitySet is called only after
 * GetQualityCount, with every array sized to the count it returned. The set tests check that a
 * matching head and resolution fill the arrays and that any other request leaves them untouched.
 * RunMain swaps the process-wide Console.Out and one test swaps CultureInfo.CurrentCulture, so the
 * assembly attribute turns off parallel runs to keep other tests from seeing either swap.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PrinterConfigurationTests
{
    /// <summary>
    /// Runs Main with the given arguments and returns everything it wrote. The finally block puts
    /// the previous writer back even when Main throws, so later tests print to the real console
    /// again.
    /// </summary>
    private static string RunMain(params string[] args)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            PrinterConfiguration.Main(args);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private static string PassText(byte[] pass_str)
    {
        // If pass_str holds no zero byte, IndexOf gives -1 and GetString throws, so a missing
        // terminator makes the test fail.
        int end = Array.IndexOf(pass_str, (byte)0);
        return Encoding.ASCII.GetString(pass_str, 0, end);
    }

    [Fact]
    public void MainListsTheQualitiesOfAHeadAtAMachineResolution()
    {
        // The arguments are the head type id and then the machine x and y resolution, as the next
        // test's no-match message shows.
        string output = RunMain("3", "600", "600");

        Assert.Contains(" ref quality_id = 1", output);
        Assert.Contains(" ref quality_id = 2", output);
        // Head 3 at 600x600 has exactly two qualities, so id 3 must not appear.
        Assert.DoesNotContain(" ref quality_id = 3", output);
        Assert.Contains(" ref x_dpi_float = 1181.1", output);
        Assert.Contains("Total Resolutions: 2", output);
        // The passes of both qualities are joined by ';', each list is comma-separated, and the
        // default marker from the data is not printed.
        Assert.Contains("pass: 4,8,16;2,4", output);
    }

    [Fact]
    public void MainSaysSoForAHeadThatNoPrintHeadLists()
    {
        Assert.Equal("No print head 7 at 600x600" + Environment.NewLine, RunMain("7", "600", "600"));
    }

    [Fact]
    public void QualityCountMatchesWholeHeadTypeIdsOnly()
    {
        PrinterConfiguration config = new PrinterConfiguration();
        int count = 0;

        // The count is passed by ref and overwritten on each call, so each assert sees only the
        // latest result.
        config.GetQualityCount(12, 1200, 1200, ref count);
        Assert.Equal(1, count);

        // Head 1 must not match head type 12 by its leading digit, and -1 is how no match is
        // reported.
        config.GetQualityCount(1, 1200, 1200, ref count);
        Assert.Equal(-1, count);

        // Head 1 does exist at 600x600, so the -1 above comes from the resolution, not from an
        // unknown head.
        config.GetQualityCount(1, 600, 600, ref count);
        Assert.Equal(1, count);
    }

    [Fact]
    public void QualitySetFillsTheArraysAndTheZeroTerminatedPassText()
    {
        PrinterConfiguration config = new PrinterConfiguration();
        int n = 0;
        config.GetQualityCount(3, 600, 600, ref n);
        int[] quality_id = new int[n], x_dpi = new int[n], y_dpi = new int[n], machine_x_dpi = new int[n], machine_y_dpi = new int[n];
        float[] x_dpi_float = new float[n], y_dpi_float = new float[n];
        int[] color_depth = new int[n], def_pass_id = new int[n], def_speed_id = new int[n];
        // The buffer starts out filled with longer non-zero text, so the test can see the bytes
        // past the new text being zeroed and not just written over at the start.
        byte[] pass_str = Encoding.ASCII.GetBytes("stale text from an earlier, longer call");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The XML's dotted decimals read the same where the decimal separator is a comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            config.GetQualitySet(3, 600, 600, ref quality_id, ref x_dpi, ref y_dpi, ref machine_x_dpi, ref machine_y_dpi,
                                 ref x_dpi_float, ref y_dpi_float, ref color_depth, ref pass_str, ref def_pass_id, ref def_speed_id);
        }
        finally
        {
            // Restoring the culture in finally keeps a failing call from leaving later tests on
            // de-DE.
            CultureInfo.CurrentCulture = culture;
        }

        Assert.Equal(new[] { 1, 2 }, quality_id);
        Assert.Equal(new[] { 600, 1200 }, x_dpi);
        Assert.Equal(new[] { 600, 600 }, machine_y_dpi);
        Assert.Equal(new[] { 0f, 1181.1f }, x_dpi_float);
        Assert.Equal(new[] { 0f, 590.55f }, y_dpi_float);
        Assert.Equal(new[] { 1, 1 }, color_depth);
        // "4,*8,16" defaults to the starred pass, "2,4" to its first one.
        Assert.Equal(new[] { 8, 2 }, def_pass_id);
        Assert.Equal("4,8,16;2,4", PassText(pass_str));
        // "4,8,16;2,4" is 10 bytes long, so every byte from index 10 on, the terminator included,
        // must be zero.
        Assert.All(pass_str.Skip(10), b => Assert.Equal(0, b));
    }

    [Fact]
    public void QualitySetLeavesTheArraysAloneForAnotherHeadOrResolution()
    {
        PrinterConfiguration config = new PrinterConfiguration();
        int n = 0;
        config.GetQualityCount(3, 600, 600, ref n);
        // These sentinel values change if GetQualitySet writes anything. The ints and floats
        // arrays are shared by several ref parameters because their contents are not checked.
        int[] quality_id = { 42, 42 }, ints = new int[2], def_pass_id = { -5, -5 };
        float[] floats = new float[2];
        byte[] pass_str = { 1, 2, 3 };

        // Each call differs from the counted request: first by head, then by resolution, then by
        // resolution again after a fresh count for it.
        config.GetQualitySet(12, 600, 600, ref quality_id, ref ints, ref ints, ref ints, ref ints,
                             ref floats, ref floats, ref ints, ref pass_str, ref def_pass_id, ref ints);
        config.GetQualitySet(3, 1200, 1200, ref quality_id, ref ints, ref ints, ref ints, ref ints,
                             ref floats, ref floats, ref ints, ref pass_str, ref def_pass_id, ref ints);
        config.GetQualityCount(3, 300, 300, ref n);
        config.GetQualitySet(3, 300, 300, ref quality_id, ref ints, ref ints, ref ints, ref ints,
                             ref floats, ref floats, ref ints, ref pass_str, ref def_pass_id, ref ints);

        Assert.Equal(new[] { 42, 42 }, quality_id);
        Assert.Equal(new[] { -5, -5 }, def_pass_id);
        // pass_str keeps its length and bytes, so not even a zero terminator was written.
        Assert.Equal(new byte[] { 1, 2, 3 }, pass_str);
    }

    [Fact]
    public void SafeArrayTestFillsTheIndices()
    {
        int[] values = { 9, 9, 9 };
        new PrinterConfiguration().SafeArrayTest(ref values);
        // Each element now holds its own index, and none of the 9s are left.
        Assert.Equal(new[] { 0, 1, 2 }, values);
    }
}
