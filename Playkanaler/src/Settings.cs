/*
 * Stores application settings as values under HKCU\SOFTWARE\Playkanaler, with the key created or
 * opened once when the class is first used. The typed properties cast whatever ReadReg returns.
 */
using Microsoft.Win32;
namespace Playkanaler
{
    public class Settings
    {
        static RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Playkanaler");
        public static void WriteReg(string name, object value)
        {
            key.SetValue(name, value);
        }
        public static object ReadReg(string name)
        {
            return key.GetValue(name);
        }
        public static int LastTab
        {
            get
            {
                // Reading LastTab before it has been written throws, because a missing value comes
                // back as null and cannot be unboxed to int. Path and ProductCode return null
                // instead.
                return (int)ReadReg("LastTab");
            }
            set
            {
                WriteReg("LastTab", value);
            }
        }
        public static string Path
        {
            get
            {
                return (string)ReadReg("Path");
            }
            set
            {
                WriteReg("Path", value);
            }
        }
        public static string ProductCode
        {
            get
            {
                return (string)ReadReg("ProductCode");
            }
            set
            {
                WriteReg("ProductCode", value);
            }
        }
    }
}
