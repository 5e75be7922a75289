using System.ServiceProcess;

namespace LanlaVio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // ServiceBase.Run blocks until the service stops, so Main returns only at shutdown.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new LanlaVio()
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
