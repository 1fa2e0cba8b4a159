/*
 * Pack event types 0x1F and 0x20 for hardware-version replies and their register and log data.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventTypeHWVer
    {
        //HW接口下回复的总包
        HardWareLogic = 0x1F,
        //HW接口下回复的Reg数据和Log数据
        HWVer__RData_Log = 0x20
    }
}
