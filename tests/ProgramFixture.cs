using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BMS_NOVA.Tests
{
    /// <summary>
    /// Starts the program once, as Program.Main does before its main window: all state is static,
    /// so every test runs in this one collection, one at a time.
    /// </summary>
    public class ProgramFixture
    {
        public ProgramFixture()
        {
            Program.Start();
        }

        /// <summary>
        /// Runs CANSet's Open with the stand-in queueing the frames given in candump form.
        /// </summary>
        public static void Open(params string[] frames)
        {
            Close();
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, frames);
            Environment.SetEnvironmentVariable("CAN_STANDIN_RX", file);
            CANSet.canSet.button_CANOpen_Click(null, EventArgs.Empty);
            Assert.Equal(1, CANSet.botton_CANOpen_Flag);
        }

        public static void Close()
        {
            if (CANSet.botton_CANOpen_Flag == 1)
            {
                CANSet.canSet.button_CANOpen_Click(null, EventArgs.Empty);
            }
            Assert.Equal(0, CANSet.botton_CANOpen_Flag);
        }

        /// <summary>
        /// Waits for the condition while pumping this thread's messages, so that the tasks' Invoke
        /// calls on a window made here go through.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// The message box with this caption, once it is shown.
        /// </summary>
        public static Form WaitForMessageBox(string caption, int seconds)
        {
            Form box = null;
            Assert.True(WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f =>
                f.GetType().Assembly == typeof(Form).Assembly && f.Text == caption && f.Visible)) != null, seconds));
            return box;
        }

        /// <summary>
        /// Answers a message box with OK, as its button does.
        /// </summary>
        public static void PressOK(Form box)
        {
            box.Invoke(new Action(() => box.DialogResult = DialogResult.OK));
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
