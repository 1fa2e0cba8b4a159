/*
 * Codes for a COM connection that succeeds, fails or is closed.
 */
namespace DradeLin.WELSATRACore
{
    public enum ComEventEargs
    {
        Success_ConnectCom = 1,
        Fail_ConnectCom = 2,
        Close_ConnectCom = 3
    }
}
