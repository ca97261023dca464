/*
 * Loads a print-mode XML description from an embedded resource and answers, for one print-head
 * type and machine resolution, which rip resolutions it offers and how each one is set up.
 * GetQualityCount finds the matching print head, caches its depth-1 RipResolution nodes and
 * records the request, and GetQualitySet then fills caller-sized arrays from that cache, so the
 * two calls must be made in that order with the same arguments. Main drives this from the command
 * line and prints the results. Failures are reported with Trace.Assert and not thrown to the
 * caller.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.AutoDual)] 
[Guid("206c01de-26a5-4620-b64c-42bdbc944a03")]
public class PrinterConfiguration
{
    private XmlDocument m_printer_config_doc;
    /// <summary>
    /// Depth-1 RipResolution nodes found by the latest successful GetQualityCount; their order sets
    /// the index k in every array that GetQualitySet fills.
    /// </summary>
    private XmlNodeList m_result;
    /// <summary>
    /// These three fields record the request that produced m_result, and GetQualitySet checks its
    /// arguments against them.
    /// </summary>
    private int m_latest_head_type_id = -1;
    private int m_latest_machine_res_x = -1;
    private int m_latest_machine_res_y = -1;

    public PrinterConfiguration()
    {
        try
        {
            m_printer_config_doc = new XmlDocument();
            String xml_file_name = @"PrintModeConfig.xml";

            // If the resource is missing, the document stays empty, and every later lookup then
            // finds no print head.
            Stream resource_stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(xml_file_name);
            if (resource_stream == null)
            {
                Console.WriteLine("Resource {0} not exist", xml_file_name);
                return;
            }

            using (StreamReader strm_reader = new StreamReader(resource_stream, Encoding.UTF8))
            {
                String whole_xml_content = strm_reader.ReadToEnd();

                m_printer_config_doc.LoadXml(whole_xml_content);
            }
        }
        catch (Exception e)
        {
            Trace.Assert(false, e.ToString());
        }
    }

    public void SafeArrayTest(ref int[] int_arr)
    {
        for (int k = 0; k < int_arr.Length; k ++)
            int_arr[k] = k;
    }

    public void GetQualityCount(int head_type_id, int machine_res_x, int machine_res_y, ref int n_resolution)
    {
        try
        {
            // -1 stays as the result when no print head matches or the lookup throws, and then
            // GetQualitySet keeps no match from an earlier call.
            n_resolution = -1;
            m_latest_head_type_id = -1;
            // The head id must be a whole entry in the comma-separated eHeadType list: with
            // eHeadType "3,12", the text searched is ",3,12,", so id 12 matches and id 2 does not.
            // The head must also have a PrintQuality with exactly this scan and feed resolution.
            String _xpath_quality = String.Format("{0}[contains(concat(',', @eHeadType, ','), ',{1},') and count(PrintQuality[@scan-resolution='{2}' and @feed-resolution='{3}']) > 0 ]", 
                                                 "/LanterexPrinterModel/PrintHead", head_type_id, machine_res_x, machine_res_y);
                
            XmlElement _print_head = m_printer_config_doc.SelectSingleNode(_xpath_quality) as XmlElement;

            if (_print_head != null)
            {
                // This takes depth-1 RipResolution nodes from every PrintQuality of the matched
                // head, not only from the PrintQuality that matched the resolution.
                m_result = _print_head.SelectNodes("PrintQuality/RipResolution[@depth='1']");

                m_latest_head_type_id = head_type_id; 
                m_latest_machine_res_x = machine_res_x;
                m_latest_machine_res_y = machine_res_y;
                n_resolution = m_result.Count;
            }

            // A head that matches but has no depth-1 rip resolution leaves the count at 0 and
            // still raises the assertion.
            if (_print_head == null || n_resolution < 1)
                Trace.Assert(false, String.Format("XPath [{0}] got nothing", _xpath_quality));
        }
        catch (Exception e)
        {
            Trace.Assert(false, e.ToString());
        }
    }

    public static void Main(String[] args)
    {
        // Expects three integers: head type id, scan resolution and feed resolution.
        Trace.Assert(args.Length == 3);

        int head_type_id = int.Parse(args[0]); 
        int machine_res_x = int.Parse(args[1]);
        int machine_res_y = int.Parse(args[2]);

        PrinterConfiguration prt_conf = new PrinterConfiguration();
        int n_quality = -1;
        prt_conf.GetQualityCount(head_type_id, machine_res_x, machine_res_y, ref n_quality);

        // Only -1 stops here; a count of 0 goes on with zero-length arrays.
        if (n_quality < 0)
        {
            Console.WriteLine(String.Format("No print head {0} at {1}x{2}", head_type_id, machine_res_x, machine_res_y));
            return;
        }

        int[]    quality_id        = new int[n_quality];

        int[]    x_dpi             = new int[n_quality];
        int[]    y_dpi             = new int[n_quality];

        int[]    machine_x_dpi     = new int[n_quality];
        int[]    machine_y_dpi     = new int[n_quality];

        float[]  x_dpi_float       = new float[n_quality];
        float[]  y_dpi_float       = new float[n_quality];

        int[]    color_depth       = new int[n_quality];

        // This buffer holds the pass lists of all resolutions as one string, so its size does not
        // depend on the count.
        byte[]   pass_str          = new byte[10 * 1024 + 1];

        int[]    def_pass_id       = new int[n_quality];
        int[]    def_speed_id      = new int[n_quality];


        prt_conf.GetQualitySet(head_type_id, machine_res_x, machine_res_y,
                               ref quality_id,
                               ref x_dpi, ref y_dpi,
                               ref machine_x_dpi, ref machine_y_dpi,
                               ref x_dpi_float, ref y_dpi_float,
                               ref color_depth, 
                               ref pass_str, 
                               ref def_pass_id, ref def_speed_id);


        for (int k = 0; k < n_quality; k++)
        {
            Console.WriteLine(String.Format(" ref quality_id = {0}", quality_id[k])); 

            Console.WriteLine(String.Format(" ref x_dpi = {0}", x_dpi[k])); 
            Console.WriteLine(String.Format(" ref y_dpi = {0}", y_dpi[k]));

            Console.WriteLine(String.Format(" ref machine_x_dpi = {0}", machine_x_dpi[k])); 
            Console.WriteLine(String.Format(" ref machine_y_dpi = {0}", machine_y_dpi[k]));

            Console.WriteLine(String.Format(" ref x_dpi_float = {0}", x_dpi_float[k])); 
            Console.WriteLine(String.Format(" ref y_dpi_float = {0}", y_dpi_float[k]));

            Console.WriteLine(String.Format(" ref color_depth = {0}", color_depth[k]));

            Console.WriteLine(String.Format(" ref pass_str = {0}", pass_str[k])); 

            Console.WriteLine(String.Format(" ref def_pass_id = {0}", def_pass_id[k]));
            Console.WriteLine(String.Format(" ref def_speed_id = {0}", def_speed_id[k]));

        }

        Console.WriteLine(String.Format("Total Resolutions: {0}", n_quality));

        StringBuilder sb = new StringBuilder();
        // The pass text ends at the first zero byte, which GetQualitySet guarantees by clearing
        // the buffer before it writes.
        for (int k = 0; k < pass_str.Length; k ++)
        {
            if (pass_str[k] == 0)
                break;

            sb.Append((char)pass_str[k]);
        }

        Console.WriteLine(String.Format("pass: {0}", sb.ToString()));
    }

    public void GetQualitySet(int head_type_id, int machine_res_x, int machine_res_y, 
                              ref int[] quality_id,
                              ref int[] x_dpi, ref int[] y_dpi, 
                              ref int[] machine_x_dpi, ref int[] machine_y_dpi, 
                              ref float[] x_dpi_float, ref float[] y_dpi_float, 
                              ref int[] color_depth, 
                              ref byte[] pass_str, 
                              ref int[] def_pass_id, ref int[] def_speed_id)
    {
        try
        {
            // m_result holds the matches from the last GetQualityCount call, so that call must
            // come first with the same head type and machine resolution, and find a head.
            // Otherwise this returns and leaves every caller array untouched.
            if (head_type_id != m_latest_head_type_id || machine_res_x != m_latest_machine_res_x || machine_res_y != m_latest_machine_res_y)
                return;

            ArrayList _array_list = new ArrayList();

            for (int k = 0; k < m_result.Count; k ++)
            {
                XmlElement _res = m_result[k] as XmlElement;
                // The id, scan-resolution and feed-resolution values are read from the parent
                // PrintQuality, and the other values come from the RipResolution itself.
                XmlElement _print_quality = _res.ParentNode as XmlElement;

                quality_id[k] = int.Parse(_print_quality.GetAttribute("id"));

                machine_x_dpi[k] = int.Parse(_print_quality.GetAttribute("scan-resolution"));
                machine_y_dpi[k] = int.Parse(_print_quality.GetAttribute("feed-resolution"));

                x_dpi[k] = int.Parse(_res.GetAttribute("x-dpi"));
                y_dpi[k] = int.Parse(_res.GetAttribute("y-dpi"));

                // When x-float-dpi is absent, both float values are 0.
                if (_res.HasAttribute("x-float-dpi"))
                {
                    x_dpi_float[k] = float.Parse(_res.GetAttribute("x-float-dpi"), CultureInfo.InvariantCulture);
                    y_dpi_float[k] = float.Parse(_res.GetAttribute("y-float-dpi"), CultureInfo.InvariantCulture);
                }
                else
                {
                    x_dpi_float[k] = 0;
                    y_dpi_float[k] = 0;
                }

                color_depth[k] = int.Parse(_res.GetAttribute("depth"));

                def_pass_id[k] = -1;

                // The default pass is taken from the attribute value, and the stored pass list has
                // its asterisks removed.
                String _pass_str = get_pass_str(_res.GetAttribute("passes"), ref def_pass_id[k]);

                Trace.Assert(def_pass_id[k] != -1);

                _array_list.Add(_pass_str.Trim());

                // The default speed id is always 0 here.
                def_speed_id[k] = 0;
            }

            // The pass lists are joined with ';' in result order, and each list keeps its own
            // commas. For example, "1,*2" and "4" become "1,2;4".
            String _pass_string = String.Join(";", _array_list.ToArray(typeof(System.String)) as String[]);

            System.Array.Clear(pass_str, 0, pass_str.Length);

            // Requiring a strictly greater length leaves at least one zero byte after the text.
            // Each char is cast to one byte, so only single-byte characters come through as they
            // are.
            Trace.Assert(pass_str.Length > _pass_string.Length);

            for (int k = 0; k < _pass_string.Length; k ++)
                pass_str[k] = (byte)_pass_string[k];
            
        }
        catch (Exception e)
        {
            Trace.Assert(false, e.ToString());
        }
    }

    /// <summary>
    /// Splits the comma-separated passes. The first entry is the default unless it starts with '*',
    /// and the first entry that starts with '*' overrides it. For example, "1,*2,4" gives default 2
    /// and returns "1,2,4", while "1,2" gives default 1.
    /// </summary>
    static private String get_pass_str(String passes_with_asterisk, ref int default_pass)
    {
        String [] _passes_ary = passes_with_asterisk.Split(",".ToCharArray());

        if (_passes_ary[0][0] != '*')
            default_pass = int.Parse(_passes_ary[0]);

        foreach (String _delimited_pass in _passes_ary)
        {
            if (_delimited_pass[0] == '*')
            {
                default_pass = int.Parse(_delimited_pass.Substring(1));
                break;
            }
        }

        return passes_with_asterisk.Replace("*", "");
    }
}
