/*
 * Runs TelleTec demonstrations in sequence: a Modbus CRC and frame parse plus a hex conversion,
 * then a round trip of one setting through Settings.xml. When a script path is given, each script
 * line is printed with its branch type and kept flag. When DISPLAY is set, a key interceptor is
 * polled for ten seconds. A second GrDataBase reads the setting back, so the printed port comes
 * from the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TelleTec;

namespace TelleTecExample
{
    /// <summary>
    /// Пример вызова библиотеки TelleTec: аргументы [папка Settings.xml] [файл скрипта] [LOCALPROP] [INTERCO_GNU]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            GrMath myMath = new GrMath();
            GrModbus myModbus = new GrModbus();
            string frame = "01030000000A";
            // The CRC is appended after the frame so the parser gets a whole frame; the tests
            // expect C5CD here, and a master request at address 0000.
            string crc = myModbus.HexToCrcSum(frame);
            mbNAndLMBPack mbPack = myModbus.ExtractDataModbus(frame + crc);
            Console.WriteLine("HexToCrcSum(" + frame + ") = " + crc);
            Console.WriteLine("ExtractDataModbus(" + frame + crc + ") = " + mbPack.sourceCommandRes + ", slave " + mbPack.numberSlaveRes
                              + ", function " + mbPack.typeMBComandRes + ", address " + mbPack.adresMBCellRes + ", data characters " + mbPack.cntByteData);
            Console.WriteLine("HexToDec(74FF80) = " + myMath.HexToDec("74FF80"));

            string folder = Directory.GetCurrentDirectory();
            if (args.Length > 0) folder = args[0];
            GrDataBase myDataBase = new GrDataBase();
            myDataBase.FormStructDSSettins();
            myDataBase.NewRowTableOfAnyColumn(myDataBase.dsSettings, "SETTINGS", "NAMEsETTING", "port", "VALUEsETTING", "COM1");
            myDataBase.DSSettingsWriteToFile(folder);
            GrDataBase readDataBase = new GrDataBase();
            readDataBase.FormStructDSSettins();
            readDataBase.DSSettingsReadFromFile(folder);
            Console.WriteLine("Settings.xml in " + folder + ": port = " + readDataBase.ReadOneValueSetting("port"));

            if (args.Length > 1)
            {
                List<string> allStringsFile = new List<string>(File.ReadAllLines(args[1]));
                // The defaults are enum value names in text form, the same form that the optional
                // third and fourth arguments replace.
                string localProp = LOCALPROP.NODPNDHOLE.ToString();
                string intercoGnu = INTERCO_GNU.NOINTEGR.ToString();
                if (args.Length > 2) localProp = args[2];
                if (args.Length > 3) intercoGnu = args[3];
                GrPU2IfBlockIdent ifBlockIdent = new GrPU2IfBlockIdent();
                ifBlockIdent.IfDetectInit(ref allStringsFile, 0, localProp, intercoGnu);
                foreach (string curStr in allStringsFile)
                {
                    // IfDetectCurr keeps state from line to line, so it is called once per line,
                    // in file order, after IfDetectInit.
                    StatusNeedCurStr status = ifBlockIdent.IfDetectCurr(curStr);
                    Console.WriteLine(status.devType + "\t" + status.notIfFl + "\t" + curStr);
                }
            }

            if (Environment.GetEnvironmentVariable("DISPLAY") != null)
            {
                KeyInterceptor keyInterceptor = new KeyInterceptor(0x11, 0x41);
                keyInterceptor.Intercepted += delegate { Console.WriteLine("Ctrl+A intercepted"); };
                Console.WriteLine("Press Ctrl+A within ten seconds");
                // The timer polls TryIntercept every 50 ms on thread-pool threads while the main
                // thread sleeps; leaving the using block disposes it and ends the polling.
                using (Timer timer = new Timer(delegate { keyInterceptor.TryIntercept(); }, null, 0, 50))
                {
                    Thread.Sleep(10000);
                }
            }
        }
    }
}
