/*
 * Connects to the first scanner reported by UFScannerManager. A background thread then repeatedly
 * captures an image and extracts a template, and when quality is at least 50 it posts the template
 * base64-encoded to the host typed in the URL box. Window_Loaded reads that host from the registry
 * and initialises the manager and scanner, ending the process on any failure before it starts the
 * worker. DoWork and Window_Closing share the volatile _shouldStop flag: closing sets it and
 * aborts the blocking capture so the loop ends. Label updates and the read of the URL box go
 * through the dispatcher because the loop runs off the UI thread.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Collections.Specialized;
using Suprema;

namespace briviVo
{ 
    /// <summary>
    /// Interaction logic for SupremaWindow.xaml
    /// Implements the ISynchronizeInvoke interface required by the scanner manager
    /// </summary>
    public partial class SupremaWindow : Window, System.ComponentModel.ISynchronizeInvoke
    {
        /// <summary>
        /// Scanner used by the worker thread; assigned once in Window_Loaded before the thread
        /// starts.
        /// </summary>
        private UFScanner reader;
        private UFScannerManager manager;

        /// <summary>
        /// Written by RequestStop on the UI thread and polled by DoWork; volatile so the worker
        /// sees the change instead of a cached value.
        /// </summary>
        private volatile bool _shouldStop;

        Thread workerThread;

        /// <summary>
        /// Sets TemplateSize on the scanner and the size of the template buffer.
        /// </summary>
        private const int MAX_TEMPLATE_SIZE = 384;

        /// <summary>
        /// Becomes true only after setup succeeds and the worker starts, so Window_Closing never
        /// calls into a reader that was never set up.
        /// </summary>
        private bool connected;

        public SupremaWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Shares this registry value with the other scanner window, so a host typed in either
            // one is loaded by both next time.
            txtURL.Text = Tools.get_key("Software\\calraRix\\briviVo", "talleRel_URL");
            try
            {
                string strError;

                // Initialze UFScannerManager
                UFS_STATUS nRet = UFS_STATUS.UFS_ERROR;
                manager = new UFScannerManager(this);       // Creates UFScannerManager
                nRet = manager.Init();                      // Initializes UFScannerManager
                if (nRet != UFS_STATUS.UFS_OK)
                {
                    UFScanner.GetErrorString(nRet, out strError);
                    System.Windows.MessageBox.Show("Error al conectar: " + strError, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    // Any initialisation failure ends the whole process with exit code 1, closing
                    // the launcher too, not just this window.
                    System.Environment.Exit(1);
                }

                // Obtains connected scanners
                nRet = manager.Update();    // Obtains the number of connected scanners
                if (nRet != UFS_STATUS.UFS_OK)
                {
                    UFScanner.GetErrorString(nRet, out strError);
                    System.Windows.MessageBox.Show("Error al obtener scaners: " + strError, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    System.Environment.Exit(1);
                }

                // Sets current scanner
                reader = manager.Scanners[0];   // Sets current scanner
                // Only the first detected scanner is used; a null entry there counts as a failed
                // connection.
                if (reader == null)
                {
                    System.Windows.MessageBox.Show("Error al conectar con el scanner.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    System.Environment.Exit(1);
                }

                // Set properties (optional)
                reader.Timeout = int.MaxValue; // CaptureSingleImage will wait until a fingerprint is captured.            
                reader.TemplateSize = MAX_TEMPLATE_SIZE; // Setting TemplateSize will set multiple option data at once to optimize the template size.
                reader.DetectCore = false; // By setting DetectCore, template using core on rotated finger is generated too. (i.e. Finger up, Finger down)

            }
            catch (System.Exception ex)
            {
                // Any exception during setup gets this same generic message, so its own details
                // are not shown before the process exits.
                System.Windows.MessageBox.Show("No se ha podido conectar al sensor USB.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                System.Environment.Exit(1);
            }

            connected = true;
            workerThread = new Thread(DoWork);
            // As a background thread it does not keep the process running once the foreground
            // windows have closed.
            workerThread.IsBackground = true;
            workerThread.Start();
            while (!workerThread.IsAlive) ;
            

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saves whatever the URL box holds, even an empty value, before the capture thread is
            // stopped.
            Tools.set_key("Software\\calraRix\\briviVo", "talleRel_URL", txtURL.Text);
            if (connected)
            {
                // The flag must be set before aborting: AbortCapturing makes the blocking
                // CaptureSingleImage return, and DoWork checks _shouldStop right after it so it
                // leaves the loop instead of reporting the abort as an error.
                RequestStop();
                reader.AbortCapturing();
            }
        }

        /// <summary>
        /// Keeps the window on top while the check box is ticked; a null (indeterminate) state
        /// counts as unticked.
        /// </summary>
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

        public void RequestStop()
        {
            _shouldStop = true;  
        }
        /// <summary>
        /// Each pass aborts any pending capture, clears old images and blocks in
        /// CaptureSingleImage, whose timeout is int.MaxValue. A failed capture shows a message box
        /// and then retries at once. A successful one is extracted, possibly uploaded, and followed
        /// by a 3 s pause.
        /// </summary>
        public void DoWork()
        {
            

            string strError;
            
            try
            {

                UFS_STATUS nRet;
                while (!_shouldStop)
                {
                    // Invoke is synchronous, so the label shows the waiting text before the thread
                    // blocks in the capture.
                    this.Dispatcher.Invoke(() =>
                    { 
                        lblStatusResult.Content = "Esperando Huella...";
                    });
                    reader.AbortCapturing();            // Abort capturing if capturing thread is running.
                    reader.ClearCaptureImageBuffer();   // Clear image buffers before CaptureSingleImage to prevent latch remained image from previous use.

                    // Captures a single image from the scanner and waits for the operation result
                    nRet = reader.CaptureSingleImage();

                    // Window_Closing wakes this thread by aborting the capture; without this check
                    // the aborted call would be reported as a capture error.
                    if (_shouldStop)
                    {
                        break;
                    }
                    if (nRet != UFS_STATUS.UFS_OK)
                    {
                        // The function failed to acquire an image
                        UFScanner.GetErrorString(nRet, out strError);
                        System.Windows.MessageBox.Show("Error: " + strError, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        // Acquisition is successful
                        // Extract template
                        // In order for the reader to run reliably, using quality value 50 or above is recommended.
                        int quality;
                        // The buffer is always MAX_TEMPLATE_SIZE bytes, and the whole buffer is
                        // encoded below regardless of the templateSize that Extract reports.
                        byte[] template = new byte[MAX_TEMPLATE_SIZE];
                        int templateSize;
                        nRet = reader.Extract(template, out templateSize, out quality);
                        if (nRet == UFS_STATUS.UFS_OK)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                lblStatusResult.Content = "Extacción Huella OK...\n\nCalidad de la huella: " + quality.ToString();
                            });
                            // Quality 49 only updates the label with a low-quality message; 50 or
                            // above is uploaded.
                            if (quality >= 50) //Buena huella
                            {
                                Thread.Sleep(100);
                                this.Dispatcher.Invoke(() =>
                                {
                                    lblStatusResult.Content = "Huella Capturada \n\nEnviando al Servidor...";
                                });
                                // Both sleeps run on the worker, so the user has time to read each
                                // status message while the window stays responsive.
                                Thread.Sleep(2000);
                                WebClient client = new WebClient();
                                String urlTxt = "";
                                // The text box belongs to the UI thread, so its value is copied
                                // out through a synchronous Invoke before it is used here.
                                this.Dispatcher.Invoke(() =>
                                {
                                    urlTxt = txtURL.Text;
                                });
                                NameValueCollection pars = new NameValueCollection();
                                // With the 384-byte buffer this is always a 512-character base64
                                // string.
                                pars.Add("template", Convert.ToBase64String(template));
                                pars.Add("quality", quality.ToString());
                                pars.Add("Sensor", "Suprema SFR300");
                                pars.Add("Version", "2");

                                // Scheme and path are added here, so the box must hold only the
                                // host part.
                                String url = "https://" + urlTxt + "/admin.php/usuario_unidades_identificativas_biometria_huella/scanUSB";
                                try
                                {
                                    // UploadValues sends the pairs as a form-encoded POST; the
                                    // response body is not read.
                                    client.UploadValues(url, pars);
                                } catch (Exception ex)
                                {
                                    // A failed upload is reported and the loop moves on to the
                                    // next capture; the template is not retried.
                                    System.Windows.MessageBox.Show("No se ha podido subir el template al servidor.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                }
                            }
                            else { 
                                this.Dispatcher.Invoke(() =>
                                {
                                    lblStatusResult.Content = "Huella no enviada al Sevidor\n\nCalidad baja(" + quality.ToString() + ")...";
                                });
                            }
                        }
                        else
                        {
                            // Use GetErrorString to get the error message
                            UFScanner.GetErrorString(nRet, out strError);
                            this.Dispatcher.Invoke(() =>
                            {
                                // Shows the extraction error text in place of a quality figure; no
                                // upload happens for this capture.
                                lblStatusResult.Content = "Error de extacción...\n\nCalidad de la huella: " + strError;
                            });
                        }

                        // Keeps the result on screen for 3 s before the next pass resets the label
                        // to waiting.
                        Thread.Sleep(3000);
                    }

                }
            }
            catch (Exception e)
            {
                // An unexpected exception ends the loop and the thread, so this window captures
                // nothing more.
                System.Windows.MessageBox.Show("Error al Capturar la Huella. " + e.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

        }

        #region System.ComponentModel.ISynchronizeInvoke Members

        IAsyncResult System.ComponentModel.ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            throw new Exception("not implemented");
        }
        object System.ComponentModel.ISynchronizeInvoke.EndInvoke(IAsyncResult result)
        {
            throw new Exception("not implemented");
        }
        object System.ComponentModel.ISynchronizeInvoke.Invoke(Delegate method, object[] args)
        {
            throw new Exception("not implemented");
        }
        bool System.ComponentModel.ISynchronizeInvoke.InvokeRequired
        {
            get { throw new Exception("not implemented"); }
        }
        #endregion
    }
}
