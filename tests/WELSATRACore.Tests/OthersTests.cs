/*
 * Tests the byte, version, hex and culture helpers of Others and the USB link state it reads from
 * the machine registry.
 */
using DradeLin.WELSATRACore;
using Microsoft.Win32;
using Xunit;

namespace WELSATRACore.Tests
{
    public class OthersTests
    {
        [Fact]
        public void ByteVersionAndHexHelpers()
        {
            // LOWBYTE and HIGBYTE take bits 0-7 and 8-15, so 0x12345 gives 0x45 and 0x23.
            Assert.Equal(new byte[] { 0x45, 0x23 }, new[] { Others.LOWBYTE(0x12345), Others.HIGBYTE(0x12345) });
            // HL0 is the most significant byte.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, new[] { Others.INT32_4BYTE_HL0(0x12345678), Others.INT32_4BYTE_HL1(0x12345678), Others.INT32_4BYTE_HL2(0x12345678), Others.INT32_4BYTE_HL3(0x12345678) });
            // The last decimal digit goes after the point: 105 is "V10.5".
            Assert.Equal("V10.5", Others.UInt16_TO_StrVer(105));
            Assert.Equal(105, Others.StrVer_TO_UInt16("V10.5"));
            // Spaces are skipped and either case is read; the output is upper case with no
            // separator.
            Assert.Equal("0AFF", Others.byteToHexStr(Others.strToHexByte("0a ff")));
        }

        [Fact]
        public void SwitchesOnlyToInstalledCulture()
        {
            string current = Others.GetCultureType();
            Others.SwitchToLanguageMode(current);
            Assert.Equal(current, Others.GetCultureType());
            // The test expects this culture not to be installed, so the current one must stay.
            Others.SwitchToLanguageMode("zu-ZA");
            Assert.Equal(current, Others.GetCultureType());
        }

        [Fact]
        public void UsbLinkedStateFromRegistry()
        {
            // The test writes this class key under HKLM and deletes it again in the finally, so it
            // needs rights to change the machine registry.
            const string classKey = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{a5dcbf10-6530-11d2-901f-00c04fb951ed}";
            const string device = classKey + @"\##?#USB#VID_0525&PID_A4A7#1";
            Registry.LocalMachine.DeleteSubKeyTree(classKey, false);
            try
            {
                Assert.Equal(0, Others.GetUsbLinkedState());
                Registry.LocalMachine.CreateSubKey(device + @"\#").Close();
                // Device key without Control gives 0xFF, Control without Linked gives 0, and
                // Linked = 1 gives 1.
                Assert.Equal(0xFF, Others.GetUsbLinkedState());
                Registry.LocalMachine.CreateSubKey(device + @"\#\Control").Close();
                Assert.Equal(0, Others.GetUsbLinkedState());
                using (RegistryKey control = Registry.LocalMachine.CreateSubKey(device + @"\#\Control"))
                {
                    control.SetValue("Linked", 1, RegistryValueKind.DWord);
                }
                Assert.Equal(1, Others.GetUsbLinkedState());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(classKey, false);
            }
        }
    }
}
