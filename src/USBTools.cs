/*
 * Classifies the attached fingerprint sensor. It lists every Plug and Play entity through WMI on
 * the local machine and matches USB vendor-ID prefixes in each DeviceID.
 */
using System;
using System.Linq;

namespace briviVo
{
    class USBTools
    {
        public enum Sensors
        {
            ZKUSBSensor,
            SupremaUSBSensor,
            None,
            MoreThanOne
        }
        public static Sensors detect_sensor()
        {
            System.Management.ConnectionOptions coOptions = new System.Management.ConnectionOptions();

            System.Management.ManagementScope ms = new System.Management.ManagementScope("\\\\localhost\\root\\cimv2", coOptions);
            System.Management.ObjectQuery oq = new System.Management.ObjectQuery("Select * From Win32_PnPEntity");
            System.Management.ManagementObjectSearcher query1 = new System.Management.ManagementObjectSearcher(ms, oq);
            System.Management.ManagementObjectCollection queryCollection1 = query1.Get();
            Sensors result = Sensors.None;
            int cant = 0;
            // Each matching entity increments cant and overwrites result, so the last match
            // decides the kind. Two or more matches, even of the same kind, turn the result into
            // MoreThanOne, and no match leaves None.
            foreach (System.Management.ManagementObject mo in queryCollection1)
            {
                string value = mo["DeviceID"].ToString();
                if (value.Contains(@"USB\VID_16D1"))
                {
                    Console.WriteLine("Suprema");
                    cant++;
                    result = Sensors.SupremaUSBSensor;
                }
                else if (value.Contains(@"USB\VID_1B55") || value.Contains(@"USB\VID_05BA"))
                {
                    Console.WriteLine("ZK");
                    cant++;
                    result = Sensors.ZKUSBSensor;
                }
            }
            if (cant > 1)
            {
                result = Sensors.MoreThanOne;
            }
            return result;
        }
    }
}
