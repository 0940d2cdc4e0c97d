using System;
using System.Threading;

namespace BMS_NOVA
{
    /// <summary>
    /// Shows the update's progress on the update window every 100 ms, until the update task
    /// aborts it.
    /// </summary>
    public class Process_UpDataDisplay_Task
    {
        public static Thread t;

        public Process_UpDataDisplay_Task()
        {
            t = new Thread(new ThreadStart(Process_UpDataDisplay));
            t.IsBackground = true;
            t.Start();
        }

        private static void Process_UpDataDisplay()
        {
            while (true)
            {
                Thread.Sleep(100);
                if (BMS_NOVA_Updata.bms_nova_updata.Created)
                {
                    BMS_NOVA_Updata.bms_nova_updata.Invoke(new Action(() => BMS_NOVA_Updata.bms_nova_updata.progressBar_UpData.Value = Process_UpData_Task.updata_struct.Precent));
                }
            }
        }
    }
}
