/*
 * Reads integer and string values from one INI file through the Windows profile functions in
 * kernel32. The path comes from the constructor or the FileName property and is used by every
 * read. With the parameterless constructor it stays null until FileName is set. Both reads give
 * back the caller's default when the section or key is absent.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Runtime.InteropServices;
using System.Text;

namespace DradeLin.WELSATRACore
{
    public class IniFile
    {
        private string m_FileName;

        //可以读取ini文件中指定字段的整型值
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileInt(
            string lpAppName, //INI文件中的一个字段名
            string lpKeyName, //lpAppName中的一个键名
            int nDefault,     //读取不到时返回的默认值
            string lpFileName //INI文件的完整路径
       );

        //可以读取ini文件中指定字段的字符串
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(
            string lpAppName, //INI文件中的一个字段名
            string lpKeyName, //lpAppName中的一个键名 
            string lpDefault, //读取不到字符串时返回的默认字符串
            StringBuilder lpReturnedString,  //读取到的字符串
            int nSize,     //lpReturnedString参数的大小，如果读取的字符串过长，将被截断
            string lpFileName //INI文件的完整路径
       );

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public IniFile(string aFileName)
        {
            m_FileName = aFileName;
        }

        public IniFile()
        {
        }

        //读取整数值，使用系统自带的API
        public int ReadInt(string section, string name, int def)
        {
            return GetPrivateProfileInt(section, name, def, m_FileName);
        }

        /// <summary>
        /// The 2048-character buffer caps the result, so longer values come back cut short. The
        /// API's returned count is ignored; only the buffer text is returned.
        /// </summary>
        public string ReadString(string section, string name, string def)
        {
            StringBuilder sb = new StringBuilder(2048);
            GetPrivateProfileString(section, name, def, sb, 2048, m_FileName);
            return sb.ToString();
        }
    }
}
