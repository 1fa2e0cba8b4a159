using System;

namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// One frame of the link: DLE STX, srcPort, targetPort, businessType, cmd, datalen (high byte
    /// first), the data, a 16-bit check (high byte first), DLE ETX. The check is the sum of the
    /// bytes from srcPort to the last data byte, modulo 65536. Between DLE STX and DLE ETX every
    /// DLE byte is sent twice.
    /// </summary>
    public class WELSATRAFrame
    {
        public byte srcPort;
        public byte targetPort;
        public byte businessType;
        public byte cmd;
        public ushort datalen;
        public byte[] data = new byte[(int)WELSATRAFrame_DEFINE.TRAN_FRAME_DATA_SIZE];

        public void copyTheData2Obj(byte[] buf)
        {
            Array.Copy(buf, data, buf.Length);
        }

        /// <summary>
        /// Writes the whole frame, DLE bytes doubled, into buf and returns its length.
        /// </summary>
        public ushort buildFullFrameStream(byte[] buf)
        {
            byte[] body = new byte[datalen + 8];
            body[0] = srcPort;
            body[1] = targetPort;
            body[2] = businessType;
            body[3] = cmd;
            body[4] = Others.HIGBYTE(datalen);
            body[5] = Others.LOWBYTE(datalen);
            Array.Copy(data, 0, body, 6, datalen);
            ushort check = CheckSum(body, datalen + 6);
            body[datalen + 6] = Others.HIGBYTE(check);
            body[datalen + 7] = Others.LOWBYTE(check);

            ushort len = 0;
            buf[len++] = (byte)COMHeader.DLE;
            buf[len++] = (byte)COMHeader.STX;
            foreach (byte b in body)
            {
                buf[len++] = b;
                if (b == (byte)COMHeader.DLE)
                {
                    buf[len++] = b;
                }
            }
            buf[len++] = (byte)COMHeader.DLE;
            buf[len++] = (byte)COMHeader.ETX;
            return len;
        }

        /// <summary>
        /// Reads a received frame of len bytes, from DLE STX to DLE ETX with its DLE bytes doubled,
        /// into the fields. Returns false when the frame is not valid.
        /// </summary>
        public bool parseTranFrame(byte[] buf, ushort len)
        {
            if (len < 12 || buf[0] != (byte)COMHeader.DLE || buf[1] != (byte)COMHeader.STX
                || buf[len - 2] != (byte)COMHeader.DLE || buf[len - 1] != (byte)COMHeader.ETX)
            {
                return false;
            }
            byte[] body = new byte[len];
            int n = 0;
            for (int i = 2; i < len - 2; i++)
            {
                body[n++] = buf[i];
                if (buf[i] == (byte)COMHeader.DLE && buf[++i] != (byte)COMHeader.DLE)
                {
                    return false;
                }
            }
            int bodylen = (body[4] << 8) | body[5];
            if (bodylen > data.Length || n != bodylen + 8
                || CheckSum(body, bodylen + 6) != ((body[bodylen + 6] << 8) | body[bodylen + 7]))
            {
                return false;
            }
            srcPort = body[0];
            targetPort = body[1];
            businessType = body[2];
            cmd = body[3];
            datalen = (ushort)bodylen;
            Array.Copy(body, 6, data, 0, bodylen);
            return true;
        }

        private static ushort CheckSum(byte[] buf, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += buf[i];
            }
            return (ushort)sum;
        }
    }
}
