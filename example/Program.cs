// The caller's part: load a firmware file, then run the update and the hardware version write and
// read over the link, whose other end here is the board stand-in of stubs/Board.
using System;
using System.Collections.Concurrent;
using System.IO;
using BoardStandIn;
using DradeLin.WELSATRACore;

namespace WELSATRACore.Example
{
    internal static class Program
    {
        /// <summary>
        /// Queue between the PackEvent handler, which adds each event as "type/code", and Run,
        /// which takes them with a timeout, so a step can wait for its closing event without
        /// polling.
        /// </summary>
        private static readonly BlockingCollection<string> Events = new BlockingCollection<string>();

        private static int Main(string[] args)
        {
            FWPacket fw = new FWPacket();
            // The same path also gives the firmware name written into APPUpdatePack below.
            fw.SetFWPath(args[0]);
            // The false is the isDecrypt argument; the tests show that with true the image length
            // comes from info word zero instead.
            if (!fw.GetFWPacket(false))
            {
                Console.WriteLine("firmware file refused");
                return 1;
            }
            // FirmwareReady is set by UpdateFirmwareHeader, so this call must come first; the
            // tests show it false when NeedSigned and the file's signed flag disagree.
            fw.UpdateFirmwareHeader();
            if (!fw.FirmwareReady)
            {
                Console.WriteLine("firmware not ready");
                return 1;
            }

            // Category 1, subcategory 2 and hardware version 3 match the Board(1, 2, 3) below, so
            // the 0x81 identity reply compares equal and the step ends on 62/2, not 62/1. appCrc32
            // goes into the update header, and the board's verify answer compares it with the
            // CRC-32 of the packets it received.
            APPUpdatePack app = new APPUpdatePack { appFirmWare = Path.GetFileNameWithoutExtension(args[0]), appProductCategory = 1, appProductSubCategory = 2, appHardVersion = 3, appCrc32 = fw.appCrc32 };
            app.SetAppBinFile(fw.BinFileByte);
            // The HardWareStruct is what the 0xB2/0x01 write sends; HardVersion 0x0103 travels as
            // two bytes, high first.
            COMPack pack = new COMPack(app, new HardWareStruct { ProductCategory = 1, ProductSubCategory = 2, HardVersion = 0x0103 });
            Board board = new Board(1, 2, 3);
            // Each frame the pack puts in SendBuf/SendLen goes to the board, and its reply is fed
            // back one byte at a time, so DealRecData rebuilds the frame and raises the result
            // while the send is still running.
            pack.ComWriteData += state =>
            {
                foreach (byte b in board.Answer(pack.SendBuf, pack.SendLen))
                {
                    pack.DealRecData(b);
                }
            };
            pack.PackEvent += (type, e) =>
            {
                HardWareStruct hw = e.Data as HardWareStruct;
                Console.WriteLine("event " + type + "/" + e.Code + (hw != null
                    ? string.Format(": category {0}, subcategory {1}, hardware version 0x{2:X4}", hw.ProductCategory, hw.ProductSubCategory, hw.HardVersion)
                    : e.Data != null ? " (" + e.Data + ")" : ""));
                Events.Add(type + "/" + e.Code);
            };

            // Steps run in protocol order and && stops at the first one that fails: 0x00, 0x41,
            // identity 0x01, the update 0x03 (header, packets, verify), then the hardware version
            // write and read.
            bool done = Run(pack, 0xB0, 0x00, "62/7") && Run(pack, 0xB0, 0x41, "62/6") && Run(pack, 0xB0, 0x01, "62/2")
                && Run(pack, 0xB0, 0x03, "62/5") && Run(pack, 0xB2, 0x01, "31/1") && Run(pack, 0xB2, 0x02, "31/3");
            return done ? 0 : 1;
        }

        // Sends one request and waits for the event that ends its step; progress events go on.
        private static bool Run(COMPack pack, byte type, byte command, string wanted)
        {
            string e;
            pack.Pack_SendBuf(type, command);
            // The 3000 is the resend period; in the tests a request with no reply is sent three
            // times in all and then ends with event 11/0.
            pack.Com_SendData(3000);
            while (Events.TryTake(out e, 30000))
            {
                if (e == wanted)
                {
                    return true;
                }
                // Progress events (63/...) and 62/4 come before the update's final 62/5, so they
                // are passed over; any other event, such as 62/1, 62/3 or 11/0, ends the step as
                // failed.
                if (!e.StartsWith("63/") && e != "62/4")
                {
                    return false;
                }
            }
            return false;
        }
    }
}
