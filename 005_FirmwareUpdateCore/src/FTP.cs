using System;
using System.Reflection;
using System.Threading.Tasks;
using FluentFTP;
using log4net;

namespace FirmwareUpdateCore
{
    /// <summary>
    /// Uploads a firmware package to the device's FTP server, whose root is the flash ("ffs:").
    /// </summary>
    public static class FTP
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Port of the device's FTP server.
        /// </summary>
        public static int Port { get; set; } = 21;

        /// <summary>
        /// Uploads <paramref name="contents"/> as <paramref name="remoteFilename"/> into the root of the
        /// device's FTP server; <paramref name="onProgress"/> is called after each tenth of the file.
        /// The task's result tells whether the upload succeeded.
        /// </summary>
        public static Task<bool> BeginFtpUpload(string ip, string localFilename, string remoteFilename, byte[] contents, Action onProgress)
        {
            return Task.Run(() =>
            {
                Log.InfoFormat("FTP upload of {0} to {1} as {2}", localFilename, ip, remoteFilename);
                using (var client = new FtpClient(ip, "anonymous", "anonymous", Port))
                {
                    client.Connect();
                    int tenthsReported = 0;
                    FtpStatus status = client.UploadBytes(contents, "/" + remoteFilename, FtpRemoteExists.Overwrite, false, progress =>
                    {
                        while (tenthsReported < (int)progress.Progress / 10)
                        {
                            tenthsReported++;
                            onProgress();
                        }
                    });
                    client.Disconnect();
                    return status == FtpStatus.Success;
                }
            });
        }
    }
}
