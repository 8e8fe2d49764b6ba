/*
 * Drives a ZKFPEngX engine through its events on the UI thread instead of a worker. Window_Loaded
 * initialises the engine and ends the process if InitEngine returns non-zero; it then subscribes
 * both handlers and starts an enrolment. reader_OnFeatureInfo reports progress and quality for
 * each finger placement. reader_OnEnroll uploads the finished template string to the host in the
 * URL box or reports failure, and in either case starts the next enrolment, so the window keeps
 * enrolling until it is closed.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Collections.Specialized;
using Suprema;

namespace briviVo
{ 
    public partial class ZKWindow : Window
    {
        private ZKFPEngXControl.ZKFPEngX reader;

        public ZKWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the same registry value as the other scanner window.
            txtURL.Text = Tools.get_key("Software\\calraRix\\briviVo", "talleRel_URL");
            reader = new ZKFPEngXControl.ZKFPEngX();
            if (reader.InitEngine() != 0)
            {
                System.Windows.MessageBox.Show("No se ha podido conectar al sensor USB.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                System.Environment.Exit(1);
            }
            // Handlers are attached before BeginEnroll so no event from the first enrolment is
            // missed.
            reader.OnFeatureInfo += new ZKFPEngXControl.IZKFPEngXEvents_OnFeatureInfoEventHandler(reader_OnFeatureInfo);
            reader.OnEnroll += new ZKFPEngXControl.IZKFPEngXEvents_OnEnrollEventHandler(reader_OnEnroll);

            lblStatusResult.Content = "Esperando Huella...";
            reader.BeginEnroll();
            reader.ControlSensor(12, 1);
            reader.ControlSensor(11, 1);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Tools.set_key("Software\\calraRix\\briviVo", "talleRel_URL", txtURL.Text);
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            if (vBtn.IsChecked == true)
            {
                Topmost = true;
            }
            else
            {
                Topmost = false;
            }
        }

        private void reader_OnFeatureInfo(int AQuality)
        {
            string strShow;
            strShow = "";
            if (reader.IsRegister)
            {
                // The count shown is EnrollIndex - 1, so an EnrollIndex of 3 shows 2 more
                // placements.
                strShow = "Estado registro: ponga la huella " + Convert.ToString(reader.EnrollIndex - 1) + " veces más.";
                reader.ControlSensor(12, 0);
                reader.ControlSensor(12, 1);
            }
            strShow = strShow + "\n\n" + "Calidad de la huella";
            // Quality 0 is shown as good; any other value is shown as bad with the number
            // appended.
            if (AQuality != 0){
                strShow = strShow + " mala " + Convert.ToString(AQuality);
            }
            else { 
                strShow = strShow + " buena";
            }
            lblStatusResult.Content = strShow;
        }
        private void reader_OnEnroll(bool ActionResult, object ATemplate)
        {
            
            if (ActionResult )
            {
                Thread.Sleep(100);
                lblStatusResult.Content = "Huella Capturada \n\nEnviando al Servidor...";
                // An empty Invoke at ContextIdle lets the dispatcher run pending work first,
                // including rendering the new label, before this handler sleeps and uploads.
                this.Dispatcher.Invoke(() =>
                {
                }, System.Windows.Threading.DispatcherPriority.ContextIdle);
                Thread.Sleep(2000);
                String template = reader.GetTemplateAsString();
                WebClient client = new WebClient();
                NameValueCollection pars = new NameValueCollection();
                pars.Add("template", template);
                // Quality is sent as the fixed value 101, not a measured one.
                pars.Add("quality", "101");
                pars.Add("Sensor", "ZK");
                pars.Add("Version", "2");

                // Since this handler reads txtURL directly, the URL is whatever is in the box at
                // the moment enrolment completes.
                String url = "https://" + txtURL.Text + "/admin.php/usuario_unidades_identificativas_biometria_huella/scanUSB";
                try {
                    client.UploadValues(url, pars);
                } catch (Exception e)
                {
                    // A failed upload is reported, then the code continues below and restarts
                    // enrolment as after a success.
                    System.Windows.MessageBox.Show("No se ha podido subir el template al servidor.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                reader.ControlSensor(13, 1);
                reader.ControlSensor(13, 0);
                reader.ControlSensor(12, 0);

            }
            else
            {
                reader.ControlSensor(13, 1);
                reader.ControlSensor(13, 0);
                reader.ControlSensor(11, 0);
                
                System.Windows.MessageBox.Show("Error al Capturar la Huella.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            // Both outcomes reach here, so a new enrolment starts after success, failure or a
            // failed upload.
            lblStatusResult.Content = "Esperando Huella...";

            
            reader.BeginEnroll();
            reader.ControlSensor(12, 1);
            reader.ControlSensor(11, 1);
            // An empty delegate at Render priority pushes the label change to the screen before
            // the handler returns.
            lblStatusResult.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, new System.Action(delegate { }));
        }
    }
}
