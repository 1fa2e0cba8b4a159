/*
 * Collects stateless static helpers: user32 imports for finding, restoring, flashing and messaging
 * windows, and switching the keyboard input language. It also splits integers into bytes, converts
 * between a one-decimal version string and a 16-bit number, and converts between byte arrays and
 * hex text. Finally, it reads a USB device's link state from the registry. None of the methods
 * calls another.
 */
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Linq;


namespace DradeLin.WELSATRACore
{
    public class Others
    {
        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);     //判断窗口是否处于最小化状态

        [DllImport("user32.dll")]
        public static extern bool OpenIcon(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// FindWindow, FindWindowEx and SendMessage take and return window handles as int here
        /// rather than IntPtr.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern int FindWindowEx(int parent, int childe, string strclass, string FrmText);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage
        (int hWnd,        // handle to destination window 
        int Msg,       // message 
        int wParam,    // first message parameter 
        string lParam   // second message parameter 
        );

        [DllImport("user32.dll")]
        public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);//闪烁函数

        /// <summary>
        /// Gives the culture name of the current input language, such as "en-US", in the same form
        /// SwitchToLanguageMode expects.
        /// </summary>
        public static string GetCultureType()
        {
            return InputLanguage.CurrentInputLanguage.Culture.Name;
        }

        /// <summary>
        /// Switches only when a matching layout is installed; an unknown name leaves the current
        /// language unchanged.
        /// </summary>
        public static void SwitchToLanguageMode(string cultureType)
        {
            var inputLanguages = InputLanguage.InstalledInputLanguages;
            if (inputLanguages.Cast<InputLanguage>().Any(item => item.Culture.Name == cultureType))
            {
                InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(System.Globalization.CultureInfo.GetCultureInfo(cultureType));
            }
        }
        public static byte LOWBYTE(int w) { return (byte)(w); }
        /// <summary>
        /// The cast to UInt16 keeps bits 8 to 15, so 0x1234 gives 0x12.
        /// </summary>
        public static byte HIGBYTE(int w) { return (byte)((System.UInt16)w >> 8 & 0xFF); }
        /// <summary>
        /// HL0 to HL3 give the bytes from most to least significant: 0x12345678 gives 0x12, 0x34,
        /// 0x56 and 0x78.
        /// </summary>
        public static byte INT32_4BYTE_HL0(System.UInt32 w) { return (byte)(w >> 24 & 0xFF); }
        public static byte INT32_4BYTE_HL1(System.UInt32 w) { return (byte)(w >> 16 & 0xFF); }
        public static byte INT32_4BYTE_HL2(System.UInt32 w) { return (byte)(w >> 8 & 0xFF); }
        public static byte INT32_4BYTE_HL3(System.UInt32 w) { return (byte)(w & 0xFF); }
        /// <summary>
        /// Reads the number as tenths: 12 gives "V1.2" and 105 gives "V10.5". The invariant culture
        /// keeps the dot on any locale.
        /// </summary>
        public static string UInt16_TO_StrVer(System.UInt16 ver)
        {
            return "V" + (ver / 10f).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Reverses UInt16_TO_StrVer: it drops the first character, whatever it is, and scales by
        /// ten. Convert.ToUInt16 rounds to the nearest value, so "V1.2" gives 12 even if the float
        /// product is slightly off.
        /// </summary>
        public static UInt16 StrVer_TO_UInt16(string strver)
        {
            strver = strver.Remove(0, 1);

            float floatVer = float.Parse(strver, System.Globalization.CultureInfo.InvariantCulture);
            floatVer *= 10;
            return Convert.ToUInt16(floatVer);
        }

        /// <summary>
        /// Writes two upper-case digits per byte with no separators, so {0x0A, 0xFF} gives "0AFF";
        /// null gives an empty string.
        /// </summary>
        public static string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";

            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }

            return returnStr;
        }


        /// <summary>
        /// Removes spaces first; an odd digit count gets a trailing space so the last digit stands
        /// alone, e.g. "ABC" gives 0xAB, 0x0C. Any other non-hex character makes Convert.ToByte
        /// throw.
        /// </summary>
        public static byte[] strToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
            {
                hexString += " ";
            }

            byte[] returnBytes = new byte[hexString.Length / 2];

            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
            }


            return returnBytes;
        }

        /// <summary>
        /// Finds the first device subkey whose name contains the VID/PID text, then its first
        /// instance key containing "#", then the "Control" subkey under that, and returns its
        /// Linked value, or 0 when it has none. Returns 0 when the class key or the device is
        /// absent. Returns 0xFF when the device is listed but no Control subkey is found.
        /// Key names are matched without regard to case, as in the registry itself; Mono gives them
        /// in lower case.
        /// </summary>
        public static int GetUsbLinkedState()
        {
            RegistryKey RegComputer = Registry.LocalMachine;
            using RegistryKey RegKey = RegComputer.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceClasses\{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
            if (RegKey != null)
            {
                string[] subKeyNames = RegKey.GetSubKeyNames();
                foreach (string subKeyName in subKeyNames)    //遍历整个数组
                {
                    if (subKeyName.ToUpperInvariant().Contains("VID_0525&PID_A4A7"))     //判断子键的名称
                    {
                        using RegistryKey deviceKey = RegKey.OpenSubKey(subKeyName, false);
                        if (deviceKey != null)
                        {
                            string[] deviceKeyNames = deviceKey.GetSubKeyNames();
                            foreach (string deviceKeyName in deviceKeyNames)
                            {
                                // Only the first instance key containing "#" is examined; the
                                // method returns from inside this branch whatever that key's
                                // subkeys hold.
                                if (deviceKeyName.Contains("#"))
                                {
                                    using RegistryKey instanceKey = deviceKey.OpenSubKey(deviceKeyName, false);
                                    if (instanceKey != null)
                                    {
                                        string[] instanceSubKeyNames = instanceKey.GetSubKeyNames();
                                        foreach (string instanceSubKeyName in instanceSubKeyNames)
                                        {
                                            if (instanceSubKeyName.ToUpperInvariant().Contains("CONTROL"))
                                            {
                                                using RegistryKey controlKey = instanceKey.OpenSubKey(instanceSubKeyName, false);
                                                // A missing Linked value gives the default 0.
                                                return (int)controlKey.GetValue("Linked", 0);
                                            }
                                        }
                                    }
                                    // The instance key exists but has no Control subkey.
                                    return 0xFF;
                                }
                            }
                        }
                        return 0xFF;
                    }
                }
            }

            return 0;//表示未连接
        }
    }
}
