/*
 * Appends rows of strings as comma-separated lines to CSV files in a Record folder beside the
 * executable, with one folder per date or per given name. File names start with the current hour
 * plus "U", followed by a suffix. The constructor fixes the folder and chooses the header list.
 * InsertExeclRow drains Process.recordList into numbered files and writes the header first when a
 * file is new. InsertExeclRow_1 does the same for one named sheet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;
using System.IO;

namespace BMS_NOVA
{
    public  class RecordFile
    {
        private string  filePath;
        private List<string> dataName = null;
        private List<string> setName = null;
        /// <summary>
        /// A null filename names the folder by today's date and makes name the header for
        /// InsertExeclRow; otherwise name becomes the header for InsertExeclRow_1, so only one of
        /// dataName or setName is set.
        /// </summary>
        public RecordFile(List<string> name,string filename)
        {
            string exePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string Path_File="";
            if (filename==null)
            {
                Path_File = exePath + ".\\Record" + "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                dataName = name;
            }
            else
            {
                Path_File = exePath + ".\\Record" + "\\" + filename;
                setName = name;
            }
                
            if (!Directory.Exists(Path_File))
            {
                Directory.CreateDirectory(Path_File);//不存在则创建该文件夹
            }
            // For example, at 14:05 filePath ends in "\14U", so file number 3 becomes "14U03.csv".
            filePath = Path_File + "\\" +  DateTime.Now.Hour.ToString()+"U";
        }
        /// <summary>
        /// Rebuilds filePath from the current date and hour so that rows written after the hour or
        /// day changes go to a new file; it writes the header only if that file does not exist yet.
        /// </summary>
        void TitelExecl(int number)
        {
            if (dataName == null) return;
            string exePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string Path_File = exePath + ".\\Record" + "\\" + DateTime.Now.ToString("yyyy-MM-dd");
            if (!Directory.Exists(Path_File))
            {
                Directory.CreateDirectory(Path_File);//不存在则创建该文件夹
            }
            filePath = Path_File + "\\" + DateTime.Now.Hour.ToString() + "U";
            if (!File.Exists(filePath + (number + 1).ToString("D2") + ".csv")) OpCsv(filePath + (number + 1).ToString("D2") + ".csv", dataName);
        }

        //插入数据到Excel表格
        public void InsertExeclRow()
        {
            // Index i maps to the file suffix i+1 in two digits, so index 0 writes to "01.csv".
            for (int i = 0; i < Process.fieldList.Count; i++)
            {
                if (Process.recordList[i].Count != 0 )
                {
                    TitelExecl(i);
                }
                for (int yy =0;yy< Process.recordList[i].Count; yy++)
                {
                    List<string> saveStrMemList = Process.recordList[i][yy];//需要保存的内容
                    OpCsv(filePath + (i + 1).ToString("D2") + ".csv", saveStrMemList);

                }
                // Clearing the buffered rows after writing stops them from being appended again on
                // the next call.
                Process.recordList[i].Clear();
            }
        }
        /// <summary>
        /// 写CSV文件操作
        /// </summary>
        /// <param name="csvPath">csv文件</param>
        /// <param name="LineDataList">一行待处理数据</param>
        public static void OpCsv(string csvPath, List<string> LineDataList)
        {
            using (FileStream fs = new FileStream(csvPath.Trim(), FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default))
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < LineDataList.Count; i++)
                    {
                        sb.Append(string.Format("{0},", LineDataList[i].ToString()));
                    }
                    // Substring drops the comma left after the last value; values are not quoted,
                    // so a comma inside a value splits it into extra columns.
                    sw.WriteLine(sb.ToString().Substring(0, sb.ToString().Length - 1));
                    fs.Flush();
                }
            }
        }
        //获取csv文件内容
        public static string[] ReadCsv(string csvPath)
        {
            return System.IO.File.ReadAllLines(csvPath, System.Text.Encoding.Default);
        }
        public void InsertExeclRow_1(List<string> inData, string sheetName)//插入数据的方法
        {
            // The setName header goes in first only when the sheet file is new.
            if (!File.Exists(filePath + sheetName+ ".csv")) OpCsv(filePath + sheetName + ".csv", setName);
            OpCsv(filePath + sheetName+ ".csv", inData);

        }
    }
}
