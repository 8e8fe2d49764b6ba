// Stand-in for Suprema's scanner SDK, which no package registry serves: one connected scanner on
// which no finger is ever placed. Only the members that SupremaWindow calls. The vendor's SDK
// assembly takes its place to drive a real scanner.
using System.ComponentModel;
using System.Threading;

namespace Suprema
{
    public enum UFS_STATUS
    {
        UFS_OK,
        UFS_ERROR
    }

    public class UFScannerManager
    {
        public UFScanner[] Scanners = { new UFScanner() };

        public UFScannerManager(ISynchronizeInvoke synchronizer)
        {
        }

        public UFS_STATUS Init()
        {
            return UFS_STATUS.UFS_OK;
        }

        public UFS_STATUS Update()
        {
            return UFS_STATUS.UFS_OK;
        }
    }

    public class UFScanner
    {
        public int Timeout;
        public int TemplateSize;
        public bool DetectCore;

        /// <summary>
        /// Ends a capture that is waiting; with none waiting it does nothing.
        /// </summary>
        public void AbortCapturing()
        {
            lock (this)
            {
                Monitor.PulseAll(this);
            }
        }

        public void ClearCaptureImageBuffer()
        {
        }

        /// <summary>
        /// No finger comes: waits until AbortCapturing is called or Timeout milliseconds pass.
        /// </summary>
        public UFS_STATUS CaptureSingleImage()
        {
            lock (this)
            {
                Monitor.Wait(this, Timeout);
            }
            return UFS_STATUS.UFS_ERROR;
        }

        /// <summary>
        /// Nothing was captured, so there is no template to extract.
        /// </summary>
        public UFS_STATUS Extract(byte[] template, out int templateSize, out int quality)
        {
            templateSize = 0;
            quality = 0;
            return UFS_STATUS.UFS_ERROR;
        }

        public static void GetErrorString(UFS_STATUS status, out string error)
        {
            error = status.ToString();
        }
    }
}
