using System;
using System.Threading;
using CAN_Info;

namespace BMS_NOVA
{
    /// <summary>
    /// Decodes the module frames in the receive ring into Process's readings on one background
    /// thread. A module frame has the standard ID 0x100 + i for module index i (row "01" is i = 0);
    /// byte 0 is the reading number n and bytes 1-2 its value, high byte first. n 0-51 is
    /// fieldList[i][n], 52-67 detail_data[i].Vol[n-52], 68-73 detail_data[i].Temp[n-68] and 74-90
    /// TimeList[i][n-74]; each such frame adds one to count[i]. Any other frame is dropped.
    /// </summary>
    public class Process_Data_Task
    {
        public static Thread t;

        public Process_Data_Task()
        {
            t = new Thread(new ThreadStart(Process_Data));
            t.IsBackground = true;
            t.Start();
        }

        private static void Process_Data()
        {
            while (true)
            {
                if (Process.CanRxMsg.nLen > 0)
                {
                    Process_Frame(Process_CAN_Task.RecCAN());
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
        }

        private static void Process_Frame(CAN_Struct CAN_data)
        {
            int i = (int)CAN_data.CAN_Id - 0x100;
            if (CAN_data.CAN_IDE != 0 || i < 0 || i >= Process.ModuleNum)
            {
                return;
            }
            int n = CAN_data.CAN_Data[0];
            UInt16 value = (UInt16)((CAN_data.CAN_Data[1] << 8) | CAN_data.CAN_Data[2]);
            if (n < 52)
            {
                Process.fieldList[i][n] = value.ToString();
            }
            else if (n < 68)
            {
                Process.detail_data[i].Vol[n - 52] = value;
            }
            else if (n < 74)
            {
                Process.detail_data[i].Temp[n - 68] = value;
            }
            else if (n < 91)
            {
                Process.TimeList[i][n - 74] = value;
            }
            else
            {
                return;
            }
            Process.count[i]++;
        }
    }
}
