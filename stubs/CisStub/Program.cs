// Starts the stand-in for the CIS fiscalization service; see CisServer.cs.
using System;
using System.Threading;

namespace CisStub
{
    static class Program
    {
        /// <summary>
        /// The URL may be given as the only argument; the default is the FiskalURL in App.config.
        /// </summary>
        static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8449/FiskalizacijaServiceTest";
            new CisServer(url).Start();
            Console.WriteLine("CIS stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
