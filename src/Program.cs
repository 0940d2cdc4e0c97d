using System;
using System.Windows.Forms;

namespace BMS_NOVA
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Start();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Creates the CAN window and the record file, then starts the CAN, readings and saving tasks.
        /// </summary>
        internal static void Start()
        {
            CANSet.canSet = new CANSet();
            Process.record = new RecordFile(Process.dataName, null);
            new Process_CAN_Task();
            new Process_Data_Task();
            new Process_Save_file_Task();
        }
    }
}
