/*
 * Frame control bytes DLE, STX and ETX, with their ASCII values.
 */
namespace DradeLin.WELSATRACore
{
    public enum COMHeader
    {
        DLE = 0x10,
        STX = 0x02,
        ETX = 0x03
    }
}
