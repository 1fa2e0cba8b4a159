/*
 * Process-wide static settings shared through the class; each starts at zero or false until
 * assigned.
 */
namespace DradeLin.WELSATRACore
{
    public class PublicValue
    {
        public static int CheckItemMaxNum;//测试项目的最大数量
        public static bool SerialLogDisplay;// 串口报文显示标志位
        public static int UsbFindMaxT;//USB寻找设备的最大时长，单位：秒
        public static int StartFindPortT;//超时的USB正在搜索设备超过此值是，开始搜索新的USB设备端口
        public static bool IsCloseActiveWindows;     //是否关闭与产品上位机的唤起窗口
    }
}
