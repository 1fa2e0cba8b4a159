/*
 * Section and key names match without regard to case, values are trimmed, only the named section
 * counts, a missing key gives the default and a non-numeric value reads as 0.
 */
using System.IO;
using DradeLin.WELSATRACore;
using Xunit;

namespace WELSATRACore.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void ReadsValuesAndDefaults()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "[Other]\nBaud = 1\n[Port]\n Baud = 115200 \nName = COM3\nMode = fast\n");
            IniFile ini = new IniFile(path);

            Assert.Equal(115200, ini.ReadInt("port", "BAUD", 9));
            Assert.Equal("COM3", ini.ReadString("Port", "Name", "none"));
            Assert.Equal(9, ini.ReadInt("Port", "Missing", 9));
            Assert.Equal("none", ini.ReadString("Port", "Missing", "none"));
            Assert.Equal(0, ini.ReadInt("Port", "Mode", 9));
        }
    }
}
