/*
 * Hosts the launcher window: it shows the executing assembly's version on the info button, keeps
 * itself on top while the check box is ticked, and opens one window for each scanner type on
 * request.
 */
using System;
using System.Windows;

namespace briviVo
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            btnInfo.Content = "v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            if (vBtn.IsChecked == true)
            {
                Topmost = true;
            } else
            {
                Topmost = false;
            }
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void scaneUSB_Click(object sender, RoutedEventArgs e)
        {
            // Both scanner windows open together, each connecting to its own device and posting
            // templates on its own.
            ZKWindow zk_window = new ZKWindow();
            zk_window.Show();
            SupremaWindow sf_window = new SupremaWindow();
            sf_window.Show();
        }
    }
}
