/*
 * Hardware-version commands; each reply code is its request code plus 0x80, so read request 2
 * pairs with reply 130.
 */
namespace DradeLin.WELSATRACore
{
    public enum WELSATRAFrame_HWVERSION
    {
        UPCMD_Write_HardWareVer = 1,
        RECMD_Write_HardWareVer = 129,
        UPCMD_Read_HardWareVer = 2,
        RECMD_Read_HardWareVer = 130
    }
}
