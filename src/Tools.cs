/*
 * Reads and writes string values under HKEY_LOCAL_MACHINE and creates missing subkeys on the way.
 * The readers open a key read-only first and reopen it writable only to store a default. As a
 * result, reading an absent value writes the default into the registry and returns it.
 */
using System;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;
using System.Windows;

namespace briviVo
{
    class Tools
    {
        /// <summary>
        /// Reads pKey from one fixed subkey. If the subkey or the value is absent, it stores a
        /// fixed default string there and returns that same string, so later calls find it stored.
        /// </summary>
        public static String value(String pKey)
        {
            RegistryKey RK;
            RK = Registry.LocalMachine.OpenSubKey("Software\\calraRix\\briviVo");
            if (RK == null)
            {
                RK = Registry.LocalMachine.CreateSubKey("Software\\calraRix\\briviVo");
                RK = Registry.LocalMachine.OpenSubKey("Software\\calraRix\\briviVo", true);
                RK.SetValue(pKey, "brunel");
            }
            else
            {
                if (RK.GetValue(pKey) == null)
                {
                    RK = Registry.LocalMachine.OpenSubKey("Software\\calraRix\\briviVo", true);
                    RK.SetValue(pKey, "brunel");
                }
                else
                {
                    return RK.GetValue(pKey).ToString();
                }
            }

            return "brunel";
        }

        /// <summary>
        /// Works like value, but for any subkey given by the caller, and uses an empty string as
        /// the default it stores and returns.
        /// </summary>
        public static String get_key(String pSubKey, String pKey)
        {
            RegistryKey RK;
            RK = Registry.LocalMachine.OpenSubKey(pSubKey);
            if (RK == null)
            {
                RK = Registry.LocalMachine.CreateSubKey(pSubKey);
                RK = Registry.LocalMachine.OpenSubKey(pSubKey, true);
                RK.SetValue(pKey, "");
            }
            else
            {
                if (RK.GetValue(pKey) == null)
                {
                    RK = Registry.LocalMachine.OpenSubKey(pSubKey, true);
                    RK.SetValue(pKey, "");
                }
                else
                {
                    return RK.GetValue(pKey).ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// Opens the key writable at once, since every path writes pValue, creating the subkey
        /// first if needed; it returns true on every path that reaches the end.
        /// </summary>
        public static Boolean set_key(String pSubKey, String pKey, String pValue)
        {
            RegistryKey RK;
            RK = Registry.LocalMachine.OpenSubKey(pSubKey, true);
            if (RK == null)
            {
                RK = Registry.LocalMachine.CreateSubKey(pSubKey);
                RK = Registry.LocalMachine.OpenSubKey(pSubKey, true);
                RK.SetValue(pKey, pValue);
            }
            else
            {
                RK.SetValue(pKey, pValue);
            }

            return true;
        }
    }
}
