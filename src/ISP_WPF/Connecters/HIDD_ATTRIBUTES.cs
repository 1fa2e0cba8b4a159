/*
 * Sequential mirror of the Windows HID attributes record; Size holds the structure's byte count,
 * followed by the vendor, product and version numbers.
 */
using System.Runtime.InteropServices;

namespace ISP_WPF.Connecters
{
    // 结构体定义
    [StructLayout(LayoutKind.Sequential)]
    public struct HIDD_ATTRIBUTES
    {
        public int Size;
        public ushort VendorID;
        public ushort ProductID;
        public ushort VersionNumber;
    }
}
