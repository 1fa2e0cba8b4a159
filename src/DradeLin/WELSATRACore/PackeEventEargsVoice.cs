/*
 * Result codes for loading voice data, with values 1 to 7; NONeed_DownloadVoice is 3 even though
 * it is declared last.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackeEventEargsVoice
    {
        Success_StartLoadVoice = 1,
        StartLoadVoice = 2,
        Success_DownloadVoice = 4,
        Success_UpdateVoice = 5,
        Fail_UpdateVoice = 6,
        Data_OutOfSize = 7,
        NONeed_DownloadVoice = 3,
    }
}
