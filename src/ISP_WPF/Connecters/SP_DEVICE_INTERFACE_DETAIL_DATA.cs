/*
 * Device-interface detail header packed to two bytes; devicePath sits where the path's first
 * character begins.
 */
using System.Runtime.InteropServices;

namespace ISP_WPF.Connecters
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        internal int cbSize;
        internal short devicePath;
    }
}
