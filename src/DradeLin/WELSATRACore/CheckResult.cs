/*
 * Outcome of checking a register address value: valid, badly formatted, above maximum, or below
 * minimum.
 */
namespace DradeLin.WELSATRACore
{
    /// <summary>
    /// 检查寄存器地址值的返回值
    /// </summary>
    public enum CheckResult
    {
        CheckRight = 0,
        FormatError = 1,
        UpMaxValue = 2,
        LowMinValue = 3,
    }
}
