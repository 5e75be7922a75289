using System.ServiceProcess;

namespace LanlaVio
{
    /// <summary>
    /// The Windows service that Program.Main runs. The polling itself lives in TaskProcessor.
    /// </summary>
    class LanlaVio : ServiceBase
    {
        TaskProcessor taskProcessor;

        public LanlaVio()
        {
            this.ServiceName = "LanlaVio";
        }

        protected override void OnStart(string[] args)
        {
            taskProcessor = new TaskProcessor();
            taskProcessor.StartTaskProcessor();
        }

        protected override void OnStop()
        {
            taskProcessor.StopTaskProcessor();
        }
    }
}
