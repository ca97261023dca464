// Start of the device stand-in: PrinterStandIn.exe <port> [controller release 1.1, 1.1.1 or 1.2].
using System;
using System.Threading;

namespace PrinterStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string release = args.Length > 1 ? args[1] : "1.2";
            StandInServer server = new StandInServer(int.Parse(args[0]), release);
            server.Start();
            Console.WriteLine("Printer stand-in on http://127.0.0.1:{0}/ (/eip/wave/, /ColoradoAPI/ as a {1} controller)", args[0], release);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
