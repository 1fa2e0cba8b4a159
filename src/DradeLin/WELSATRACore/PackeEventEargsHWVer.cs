/*
 * Success and failure codes for writing (1, 2) and reading (3, 4) the hardware version.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackeEventEargsHWVer
    {
        Success_Write = 1,
        Fail_Write = 2,
        Success_Read = 3,
        Fail_Read = 4
    }
}
