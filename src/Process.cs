using System;
using System.Collections.Generic;
using CAN_Info;

namespace BMS_NOVA
{
    /// <summary>
    /// State shared by the tasks and forms: the CAN rings, the readings of the 80 modules, the rows
    /// waiting to be recorded and the record file with its header.
    /// </summary>
    public static class Process
    {
        public const int ModuleNum = 80;

        public static CAN_Msg_Struct CanTxMsg = new CAN_Msg_Struct();
        public static CAN_Msg_Struct CanRxMsg = new CAN_Msg_Struct();

        /// <summary>
        /// Fields 0..51 of each module, as decimal text.
        /// </summary>
        public static List<List<string>> fieldList = new List<List<string>>();
        /// <summary>
        /// Rows of each module waiting to be written to its file.
        /// </summary>
        public static List<List<List<string>>> recordList = new List<List<List<string>>>();
        /// <summary>
        /// 17 balancing times of each module.
        /// </summary>
        public static List<UInt16[]> TimeList = new List<UInt16[]>();
        /// <summary>
        /// Frames received from each module.
        /// </summary>
        public static int[] count = new int[ModuleNum];
        public static Struct_Detail[] detail_data = new Struct_Detail[ModuleNum];
        public static Struct_Detail[] detail_data_Save = new Struct_Detail[ModuleNum];
        public static Struct_Basic basic_data = new Struct_Basic();
        public static Struct_Basic basic_data_Save = new Struct_Basic();
        public static RecordFile record;

        /// <summary>
        /// The header row of the record files, in the order of Process_Save_file_Task's rows. Fn is
        /// field n of fieldList.
        /// </summary>
        public static List<string> dataName = new List<string>(("Module,Date,Time,F49,F1,F2,F3,F4,F5,F6,F7,F24,F25,F26,F43,F42,F32,F33,F34,F35,F37,F39,F38,F40,F47,F48,Alarm,F29,F44,F41,F30,"
            + "Bit0,Bit1,Bit2,Bit3,Bit4,Bit5,Bit6,Bit7,Bit8,Bit9,Bit10,Bit11,Bit12,Bit13,Bit14,Bit15,"
            + "V1,V2,V3,V4,V5,V6,V7,V8,V9,V10,V11,V12,V13,V14,V15,V16,T1,T2,T3,T4,T5,T6,"
            + "B1,B2,B3,B4,B5,B6,B7,B8,B9,B10,B11,B12,B13,B14,B15,B16,B17,F50,F51").Split(','));

        static Process()
        {
            for (int i = 0; i < ModuleNum; i++)
            {
                List<string> fields = new List<string>();
                for (int j = 0; j < 52; j++)
                {
                    fields.Add("0");
                }
                fieldList.Add(fields);
                recordList.Add(new List<List<string>>());
                TimeList.Add(new UInt16[17]);
                detail_data[i] = new Struct_Detail();
            }
        }
    }
}
