// Stand-in for the outside utility class net.meano.Util.crc32 that FWPacket calls:
// the standard CRC-32, handed on to System.IO.Hashing.
using System.IO.Hashing;

namespace net.meano.Util
{
    public static class crc32
    {
        public static uint GetCRC32(byte[] data)
        {
            return Crc32.HashToUInt32(data);
        }
    }
}
