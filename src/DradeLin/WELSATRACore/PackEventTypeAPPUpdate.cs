/*
 * Pack event types 0x3D to 0x3F for application updates: register and log data, the whole update,
 * and one chunk.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventTypeAPPUpdate
    {
        //接口下回复的Reg数据和Log数据
        APPUpdate__RData_Log = 0x3D,
        //接口下回复的应用程序更新总包
        APPUpdata_Logic = 0x3E,
        //接口下回复的应用程序更新的分包
        APPUpdata_Bag = 0x3F
    }
}
