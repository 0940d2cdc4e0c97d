/*
 * Checks how module frames reach the readings, how recording writes each module's rows under a
 * dated folder in files named by hour and module number, and how RecordFile writes and reads back
 * a sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BMS_NOVA.Tests
{
    [Collection("Program")]
    public class RecordTests
    {
        // Built as RecordFile builds it: the test host's ApplicationBase has no trailing separator.
        static readonly string RecordFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + ".\\Record";

        [Fact]
        public void Module_frames_fill_the_readings_and_other_frames_change_nothing()
        {
            // Another ID, an extended ID and a reading number past 90 come first, then modules 03 and 04.
            ProgramFixture.Open("200#05FFFF", "00000104#05FFFF", "104#5B0001",
                "102#051234", "102#370CE4", "103#490019", "103#5A0020");
            // In candump form, 102#051234 is module row 03, reading 5, value 0x1234 = 4660; 370CE4
            // is reading 55, so Vol[3] = 3300; 490019 gives Temp[5] = 25 and 5A0020 gives
            // TimeList[16] = 32.
            Assert.True(ProgramFixture.WaitFor(() => Process.count[2] == 2 && Process.count[3] == 2));

            Assert.Equal("4660", Process.fieldList[2][5]);
            Assert.Equal(3300, Process.detail_data[2].Vol[3]);
            Assert.Equal(25, Process.detail_data[3].Temp[5]);
            Assert.Equal(32, Process.TimeList[3][16]);
            // The 104 frame has reading 0x5B = 91, past 90, so module row 05 counts nothing.
            Assert.Equal(0, Process.count[4]);
            Assert.Equal("0", Process.fieldList[4][5]);
        }

        [Fact]
        public void Recording_writes_each_reporting_module_a_file_every_30_passes()
        {
            ProgramFixture.Open("105#010007", "105#080001", "105#2D0003", "105#340CE4");
            Assert.True(ProgramFixture.WaitFor(() => Process.count[5] == 4));
            // Module index 5 writes the file ending U06, because rows number the modules from 01.
            Func<string> file = () => Path.Combine(RecordFolder, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.Hour + "U06.csv");
            File.Delete(file());
            Process_Save_file_Task.SaveUseing = 1;
            // The file thread clears the module's pending rows once it has written them.
            bool written = ProgramFixture.WaitFor(() => File.Exists(file()) && Process.recordList[5].Count == 0, 45);
            // Recording is turned off before asserting, so a failure does not leave it on for
            // later tests.
            Process_Save_file_Task.SaveUseing = 0;
            Assert.True(written);

            string[] lines = File.ReadAllLines(file());
            Assert.Equal(string.Join(",", Process.dataName), lines[0].TrimStart('\uFEFF'));
            string[] row = lines[1].Split(',');
            // The header has 31 named fields, 16 bits, 16 voltages, 6 temperatures, 17 times and 2
            // more, 88 in all.
            Assert.Equal(88, row.Length);
            Assert.Equal("06", row[0]);
            Assert.Equal("7", row[4]);
            Assert.Equal("1", row[26]);
            Assert.Equal(new[] { "1", "2", "0" }, new[] { row[31], row[32], row[33] });
            // Reading 0x34 = 52 is Vol[0], the V1 column at index 47.
            Assert.Equal("3300", row[47]);
            Assert.False(File.Exists(file().Replace("U06", "U07")));
        }

        [Fact]
        public void Sheet_mode_writes_the_names_once_and_ReadCsv_reads_the_rows_back()
        {
            string folder = Path.Combine(RecordFolder, "SheetTest");
            if (Directory.Exists(folder))
            {
                // A fresh folder makes the file start with this test's header.
                Directory.Delete(folder, true);
            }
            RecordFile record = new RecordFile(new List<string> { "Name", "Value" }, "SheetTest");
            record.InsertExeclRow_1(new List<string> { "a", "1" }, "S1");
            record.InsertExeclRow_1(new List<string> { "b", "2" }, "S1");

            string[] lines = RecordFile.ReadCsv(Path.Combine(folder, DateTime.Now.Hour + "US1.csv"));
            Assert.Equal(new[] { "Name,Value", "a,1", "b,2" }, lines);
        }
    }
}
