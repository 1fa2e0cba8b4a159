/*
 * Pack event types 0x29 to 0x2B for voice packages, their logic, and register and log feedback.
 */
namespace DradeLin.WELSATRACore
{
    public enum PackEventTypeVoice
    {
        //TD接口下回复的完整语音包
        VoiceBag = 0x29,
        //TD接口下回复的语音包逻辑包
        VoiceLogic = 0x2A,
        //TD接口下回复的语音数据寄存器和Log信息反馈
        Voice__RData_Log = 0x2B
    }
}
