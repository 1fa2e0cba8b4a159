/*
 * Result codes for the TD interface steps: ISP start, check mode, heartbeat, end of check,
 * handshake and disconnect; no member has the value 3.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackeEventEargsTD
    {
        Success_StartISP = 1,
        Fail_StartISP = 2,
        Success_Startcheckmode = 4,
        Fail_Startcheckmode = 5,
        Fail_RECHeart = 6,
        Success_EndCheck = 7,
        Success_Handshake = 8,
        Fail_Handshake = 9,
        Success_EndConnect = 10
    }
}
