/*
 * Takes a snapshot of module data every second and, while saving is on, appends one row of strings
 * per active module to Process.recordList. File writes are handed to a second thread every 30
 * rows. SaveEverySecond copies detail_data and basic_data into their save copies on every pass,
 * whatever SaveUseing is. It then calls SaveRecord and counts passes, and at MaxTime passes it
 * signals mre. SyncSaveFile blocks on mre, calls Process.record.InsertExeclRow, then resets mre to
 * wait for the next signal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CAN_Info;

namespace BMS_NOVA
{
    class Process_Save_file_Task
    {
        public static String filePath = null; //记录保存的文件名字
        public static Thread workThread;
        public static Thread fileThread;

        static ReaderWriterLockSlim LogWriteLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Number of recorded one-second passes between file writes.
        /// </summary>
        const int MaxTime = 30;
        private int count;
        private Struct_Basic structbasic = new Struct_Basic();
        private Struct_Detail structdetail = new Struct_Detail();
        ManualResetEvent mre = new ManualResetEvent(false);
        /// <summary>
        /// Nonzero turns on row recording. The snapshot copies run either way.
        /// </summary>
        public static int SaveUseing = 0;    //标志是否有线程在运行
        public Process_Save_file_Task()
        {
            fileThread = new Thread(new ThreadStart(SyncSaveFile));
            fileThread.IsBackground = true;
            fileThread.Start();

            workThread = new Thread(new ThreadStart(SaveEverySecond));
            workThread.IsBackground = true;
            workThread.Start();

            // Counts recorded seconds toward MaxTime.
            count = 0;//每隔30s保存数据

        }
        
        private void SaveEverySecond()
        {
            while (true)
            {
                Thread.Sleep(1000);
                // Copies only the first ModuleNum entries.
                Array.Copy(Process.detail_data, Process.detail_data_Save, Process.ModuleNum); //将数据复制到保存区
                Process.basic_data_Save = Process.basic_data;   //将数据复制到保存区
                if (SaveUseing == 0)   //停止保存数据到excel
                {
                    continue;
                }

                SaveRecord();
                count++;
                // With MaxTime 30, the file thread is woken after the 30th, 60th and later
                // recorded seconds. The count is reset before the signal.
                if(count >= MaxTime)
                {
                    count = 0;
                    mre.Set();
                }

            }
        }

        private void SyncSaveFile()
        {
            while (true)
            {
                mre.WaitOne();        
                Process.record.InsertExeclRow();//写入文件
                // The reset comes after the write, so a Set that arrives while InsertExeclRow runs
                // is cleared here and does not cause another pass.
                mre.Reset();
            }
        }

        /// <summary>
        /// For each module whose Process.count entry is positive, adds a new row to that module's
        /// list and fills it in a fixed column order from fieldList, detail_data and TimeList.
        /// Modules with a count of 0 or less get no row.
        /// </summary>
        private void SaveRecord()
        { 
            List<string> data;
            for (int i = 0; i < Process.fieldList.Count; i++) //解析data数据
            {
                if (Process.count[i] <= 0)
                {
                    continue;
                }

                Process.recordList[i].Add(new List<string>());
                data = Process.recordList[i][Process.recordList[i].Count-1];
                data.Clear();
                // The first column is the module number counted from 1 in two digits, so index 4
                // gives "05".
                data.Add((i+1).ToString("D2"));
                data.Add(DateTime.Now.ToShortDateString());
                data.Add(DateTime.Now.ToLongTimeString());
                data.Add(("+" +Process.fieldList[i][49]+ "+"));
                data.Add(Process.fieldList[i][1]);
                data.Add(Process.fieldList[i][2]);
                data.Add(Process.fieldList[i][3]);
                data.Add(Process.fieldList[i][4]);
                data.Add(Process.fieldList[i][5]);
                data.Add(Process.fieldList[i][6]);
                data.Add(Process.fieldList[i][7]);
                data.Add(Process.fieldList[i][24]);
                data.Add(Process.fieldList[i][25]);
                data.Add(Process.fieldList[i][26]);
                data.Add(Process.fieldList[i][43]);
                data.Add(Process.fieldList[i][42]);
                data.Add(Process.fieldList[i][32]);
                data.Add(Process.fieldList[i][33]);
                data.Add(Process.fieldList[i][34]);
                data.Add(Process.fieldList[i][35]);
                data.Add(Process.fieldList[i][37]);
                data.Add(Process.fieldList[i][39]);
                data.Add(Process.fieldList[i][38]);
                data.Add(Process.fieldList[i][40]);
                data.Add(Process.fieldList[i][47]);
                data.Add(Process.fieldList[i][48]);
                // One summary column: "1" if field 8 is nonzero, else "2" if field 45 is, else "3"
                // if field 46 is, else "Normal". Field 8 wins when several are set.
                if(Process.fieldList[i][8] != "0"){ data.Add("1"); }
                else{if(Process.fieldList[i][45]!="0"){ data.Add("2"); }else{if (Process.fieldList[i][46] != "0") { data.Add("3"); } else data.Add("Normal"); }}
                data.Add(Process.fieldList[i][29]);
                data.Add(Process.fieldList[i][44]);
                data.Add(Process.fieldList[i][41]);
                data.Add(Process.fieldList[i][30]);

                // These three fields must parse as unsigned 16-bit decimals. Otherwise
                // UInt16.Parse throws, and nothing in SaveEverySecond catches it.
                UInt16 alarm1 = UInt16.Parse(Process.fieldList[i][8]);  //检测模块报警信息
                UInt16 alarm2 = UInt16.Parse(Process.fieldList[i][45]);
                UInt16 alarm3 = UInt16.Parse(Process.fieldList[i][46]);
                // Each bit uses the same priority. For example, alarm1=0x0001 and alarm2=0x0003 give "1" for
                // bit 0 and "2" for bit 1.
                for (int j = 0; j < 16; j++)
                {
                    // Adds 16 columns from bit 0 upward. A column is "0" when none of the three
                    // fields has that bit set.
                    if ((alarm1 & (1 << j)) != 0) data.Add("1"); else {if((alarm2 & (1<<j))!=0)data.Add("2"); else {if ((alarm3 & (1 << j)) != 0) data.Add("3"); else data.Add("0"); } }                        
                }
                              
                // Next come 16 voltage, 6 temperature and 17 balancing-time columns. The voltage
                // and temperature values come from Process.detail_data itself, not from the saved
                // copy.
                for(int a1 = 0;a1< 16;a1++) //电压值
                {
                    data.Add(Process.detail_data[i].Vol[a1].ToString());
                }

                for (int b1 = 0; b1 < 6; b1++) //温度值
                {
                    data.Add(Process.detail_data[i].Temp[b1].ToString());
                }

                for (int b1 = 0; b1 < 17; b1++) //均衡时间
                {
                    data.Add(Process.TimeList[i][b1].ToString());
                }
                // The last two columns are fields 50 and 51.
                data.Add(Process.fieldList[i][50]);
                data.Add(Process.fieldList[i][51]);
            }
               
        }
    }
}
