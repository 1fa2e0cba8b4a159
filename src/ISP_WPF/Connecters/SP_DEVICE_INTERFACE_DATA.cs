/*
 * Sequential mirror of the SetupAPI device-interface record; cbSize holds its byte size, which
 * depends on whether the process is 32-bit or 64-bit because of the IntPtr field.
 */
using System;
using System.Runtime.InteropServices;

namespace ISP_WPF.Connecters
{
    // 结构体定义
    [StructLayout(LayoutKind.Sequential)]
    public struct SP_DEVICE_INTERFACE_DATA
    {
        public int cbSize;  // 结构体大小
        public Guid interfaceClassGuid;  // 设备接口的 GUID
        public int flags;  // 标志位
        public IntPtr reserved;  // 保留字段
    }
}
