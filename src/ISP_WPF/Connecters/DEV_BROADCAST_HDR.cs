/*
 * Sequential mirror of the Windows device-change broadcast header: size, device type, reserved
 * field.
 */
using System.Runtime.InteropServices;

namespace ISP_WPF.Connecters
{
    // 结构体定义
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_HDR
    {
        public int dbcc_size;
        public int dbcc_devicetype;
        public int dbcc_reserved;
    }
}
