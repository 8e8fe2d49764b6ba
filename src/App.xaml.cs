/*
 * Picks the startup window from the fingerprint sensor that is plugged in. USB detection runs once
 * in the constructor, and its result sets StartupUri. No sensor, or more than one, shows an error
 * and shuts the application down.
 */
using System;
using System.Windows;

namespace briviVo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            USBTools.Sensors sensor = USBTools.detect_sensor();
            // Every enum value has its own case, so StartupUri is set only when exactly one known
            // sensor kind is detected.
            switch (sensor)
            {
                case USBTools.Sensors.ZKUSBSensor:
                    StartupUri = new Uri(@"ZKWindow.xaml", UriKind.Relative);
                    break;
                case USBTools.Sensors.SupremaUSBSensor:
                    StartupUri = new Uri(@"SupremaWindow.xaml", UriKind.Relative);
                    break;
                case USBTools.Sensors.None:
                    MessageBox.Show("No se ha detectado ningún sensor.", "eH:USB", MessageBoxButton.OK, MessageBoxImage.Error);
                    Shutdown();
                    break;
                case USBTools.Sensors.MoreThanOne:
                    MessageBox.Show("Hay más de un sensor conectado, desconecte uno por favor.", "eH:USB", MessageBoxButton.OK, MessageBoxImage.Error);
                    Shutdown();
                    break;
            }
        }
    }
}
