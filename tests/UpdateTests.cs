/*
 * Drives the update window end to end. One test flashes a random image with the connection open
 * and compares the written bytes with the image. The other runs with the connection closed and
 * expects the update to abort. Both check that the readings thread is replaced by a new live one.
 * They share static task state, hence the "Program" collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace BMS_NOVA.Tests
{
    [Collection("Program")]
    public class UpdateTests
    {
        static string Image()
        {
            // 2049 bytes is 256 full 8-byte frames plus one byte, so the last frame needs padding.
            byte[] image = new byte[2049];
            // Seed 1 makes the image identical on every run.
            new Random(1).NextBytes(image);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, image);
            return file;
        }

        static bool DataTaskRestarted(Thread before)
        {
            return Process_Data_Task.t != before && Process_Data_Task.t.IsAlive;
        }

        [Fact]
        public void An_image_is_flashed_in_8_byte_frames_and_the_window_closes()
        {
            string image = Image();
            string flash = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("CAN_STANDIN_FLASH", flash);
            ProgramFixture.Open();
            BMS_NOVA_Updata window = new BMS_NOVA_Updata();
            window.Show();
            window.numericUpDown_Device.Value = 3;
            // Kept so a restart shows up as a different thread object.
            Thread before = Process_Data_Task.t;

            window.UpData(image);
            var box = ProgramFixture.WaitForMessageBox("Completed", 30);
            Assert.Equal(100, Process_UpData_Task.updata_struct.Precent);
            Assert.True(ProgramFixture.WaitFor(() => window.progressBar_UpData.Value == 100));
            ProgramFixture.PressOK(box);

            Assert.True(ProgramFixture.WaitFor(() => !window.Created && DataTaskRestarted(before)));
            // 2049 image bytes plus 7 zero pad bytes gives 2056, exactly 257 frames.
            Assert.Equal(File.ReadAllBytes(image).Concat(new byte[7]), File.ReadAllBytes(flash));
        }

        [Fact]
        public void With_no_answer_the_update_is_aborted_and_the_readings_task_starts_again()
        {
            // With the connection closed nothing answers the update.
            ProgramFixture.Close();
            BMS_NOVA_Updata window = new BMS_NOVA_Updata();
            window.Show();
            Thread before = Process_Data_Task.t;

            window.UpData(Image());
            var box = ProgramFixture.WaitForMessageBox("", 25);
            ProgramFixture.PressOK(box);

            Assert.True(ProgramFixture.WaitFor(() => DataTaskRestarted(before)));
            Assert.Equal(0, Process_UpData_Task.updata_struct.UpDataStatus);
            window.Close();
        }
    }
}
