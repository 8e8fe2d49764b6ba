using Microsoft.Win32;
using System;

namespace briviVo
{
    class Tools
    {
        /// <summary>
        /// Returns null when the subkey is missing, the value name is absent, or anything throws. A
        /// non-string value makes the cast throw, so that also yields null.
        /// </summary>
        public static string get_key(string path, string key)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                rk = rk.OpenSubKey(path);
                foreach (string k in rk.GetValueNames())
                {
                    if (k == key)
                    {
                        string result = (string)rk.GetValue(k);
                        rk.Close();
                        return result;
                    }
                }

                rk.Close();
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static void set_key(string path, string key, string value)
        {
            // A null here may mean absent or unreadable. CreateSubKey also opens an existing
            // subkey, so either branch ends with the value written.
            if (get_key(path, key) == null)
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey nk = rk.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                nk.SetValue(key, value);
                nk.Close();
                rk.Close();
            }
            else
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey nk = rk.OpenSubKey(path, true);
                nk.SetValue(key, value);
                nk.Close();
                rk.Close();
            }
        }
    }
}
