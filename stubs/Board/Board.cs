// Stand-in for the board at the other end of the link (port 0xA1). The board is a device and is
// not rebuilt: this answers each request that COMPack hands out as the board does, with reply
// bytes computed from what it received, to be fed back to COMPack.DealRecData.
using System;
using System.Collections.Generic;
using DradeLin.WELSATRACore;
using net.meano.Util;

namespace BoardStandIn
{
    public class Board
    {
        private readonly byte category;
        private readonly byte subCategory;
        private readonly byte hardVersion;
        private uint headerCrc;
        private readonly List<byte> image = new List<byte>();
        private byte[] storedHardWare = new byte[4];

        public Board(byte category, byte subCategory, byte hardVersion)
        {
            this.category = category;
            this.subCategory = subCategory;
            this.hardVersion = hardVersion;
        }

        /// <summary>
        /// Returns the reply bytes to the request of length bytes, none when it has no answer.
        /// </summary>
        public byte[] Answer(byte[] request, uint length)
        {
            WELSATRAFrame req = new WELSATRAFrame();
            if (length == 1 && request[0] == 0x41)
            {
                return Reply(0xA5, 0xB0, 0xC1);
            }
            if (!req.parseTranFrame(request, (ushort)length))
            {
                return new byte[0];
            }
            byte[] data = req.data;
            if (req.srcPort == 0xA5 && req.businessType == 0xB0)
            {
                switch (req.cmd)
                {
                    case 0x00:
                        return Reply(0xA5, 0xB0, 0x80);
                    case 0x01:
                        return Reply(0xA5, 0xB0, 0x81, category, subCategory, hardVersion);
                    case 0x02:
                        bool own = data[0] == category && data[1] == subCategory && data[2] == hardVersion;
                        return Reply(0xA5, 0xB0, 0x82, (byte)(own ? 1 : 2));
                    case 0x03:
                        headerCrc = ((uint)data[11] << 24) | ((uint)data[12] << 16) | ((uint)data[13] << 8) | data[14];
                        image.Clear();
                        return Reply(0xA5, 0xB0, 0x83);
                    case 0x04:
                        image.AddRange(new ArraySegment<byte>(data, 4, req.datalen - 4));
                        return Reply(0xA5, 0xB0, 0x84, data[0], data[1], data[2], data[3], 1);
                    case 0x05:
                        bool same = crc32.GetCRC32(image.ToArray()) == headerCrc;
                        return Reply(0xA5, 0xB0, 0x85, (byte)(same ? 1 : 2));
                }
            }
            else if (req.srcPort == 0xA3 && req.businessType == 0xB2)
            {
                switch (req.cmd)
                {
                    case 0x01:
                        storedHardWare = new byte[] { data[0], data[1], data[2], data[3] };
                        return Reply(0xA3, 0xB2, 0x81, 1, data[0], data[1], data[2], data[3]);
                    case 0x02:
                        return Reply(0xA3, 0xB2, 0x82, storedHardWare);
                }
            }
            return new byte[0];
        }

        private static byte[] Reply(byte targetPort, byte businessType, byte cmd, params byte[] data)
        {
            WELSATRAFrame frame = new WELSATRAFrame();
            frame.srcPort = 0xA1;
            frame.targetPort = targetPort;
            frame.businessType = businessType;
            frame.cmd = cmd;
            frame.datalen = (ushort)data.Length;
            frame.copyTheData2Obj(data);
            byte[] buf = new byte[1224];
            byte[] reply = new byte[frame.buildFullFrameStream(buf)];
            Array.Copy(buf, reply, reply.Length);
            return reply;
        }
    }
}
