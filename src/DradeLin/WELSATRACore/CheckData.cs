/*
 * Validates text entered as hexadecimal, whole decimal or short dotted decimal numbers, and
 * reports the outcome as a CheckResult value. Each static method first rejects empty or badly
 * formed text with FormatError. It then compares the parsed value with the caller's limits, so
 * CheckRight means the text is well formed and within range. Limits are inclusive, and only
 * CheckDecimal has a lower bound.
 */
using System;
using System.Windows;


namespace DradeLin.WELSATRACore
{
    public class CheckData//数据校验操作类
    {
        public static CheckResult CheckHex(string hexstr, int maxvalue)
        {
            // Upper-casing lets lower-case digits such as "ff" pass the A to F test below.
            hexstr = hexstr.ToUpper();
            if (hexstr == "")
            {              
                return CheckResult.FormatError;
            }
            foreach (char c in hexstr)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
                {
                    continue;
                }
                else
                {                   
                    return CheckResult.FormatError;
                }
            }
            // maxvalue is inclusive, so "FF" with maxvalue 255 passes. Past eight digits, leading
            // zeros aside, the value is above any int.
            if (hexstr.TrimStart('0').Length > 8 || Convert.ToInt64(hexstr, 16) > maxvalue)
            {               
                return CheckResult.UpMaxValue;
            }
           
            return CheckResult.CheckRight;
        }
        /// <summary>
        /// Accepts digits only, so signs, spaces and separators give FormatError. For example,
        /// "0300" with limits 1 and 255 trims to "300", parses to 300 and returns UpMaxValue.
        /// </summary>
        public static CheckResult CheckDecimal(string decimalstr, int minvalue, int maxvalue)//检查十进制数字         
        {
            if (decimalstr == "")
            {
                return CheckResult.FormatError;
            }
            foreach (char c in decimalstr)
            {
                if (c >= '0' && c <= '9')
                {
                    continue;
                }
                else
                {                   
                    return CheckResult.FormatError;
                }
            }
            // Ten significant digits still fit in a long, so the length test keeps Convert.ToInt64
            // from overflowing. Once the value is at most maxvalue, it also fits the int parse
            // used for the lower bound.
            if (decimalstr.TrimStart('0').Length > 10 || Convert.ToInt64(decimalstr) > maxvalue)
            {               
                return CheckResult.UpMaxValue;
            }
            else if (Convert.ToInt32(decimalstr) < minvalue)
            {
                return CheckResult.LowMinValue;
            }
            return CheckResult.CheckRight;
        } 
        /// <summary>
        /// Accepts only one or two digits, a dot and one digit, such as "1.5" or "12.5"; "5", ".5"
        /// and "1.25" give FormatError. There is no lower bound.
        /// </summary>
        public static CheckResult CheckFloat(string decimalstr, float maxvalue)//检查带小数的十进制数字      
        {
            if (decimalstr.Length == 3 )
            {
               // Equal first and last positions mean the text holds exactly one dot, at that spot.
               if (decimalstr.IndexOf(".") != 1 || decimalstr.LastIndexOf(".") != 1)
               {
                   return CheckResult.FormatError;
               }
            }
            else if (decimalstr.Length == 4 )
            {
                if (decimalstr.IndexOf(".") != 2 || decimalstr.LastIndexOf(".") != 2)
                {
                    return CheckResult.FormatError;
                }
            }
            else
            {                
                return CheckResult.FormatError;
            }

            // The dot position is already fixed above, so this pass only has to reject non-digit
            // characters around it.
            foreach (char c in decimalstr)
            {
                if ((c >= '0' && c <= '9') || (c == '.'))
                {
                    continue;
                }
                else
                {                    
                    return CheckResult.FormatError;
                }
            }
            // The invariant culture reads the dot as the decimal point whatever the system locale;
            // "12.5" with maxvalue 10 gives UpMaxValue.
            if (Convert.ToSingle(decimalstr, System.Globalization.CultureInfo.InvariantCulture) > maxvalue)
            {               
                return CheckResult.UpMaxValue;
            }
         
            return CheckResult.CheckRight;
        }
  
    }
}
