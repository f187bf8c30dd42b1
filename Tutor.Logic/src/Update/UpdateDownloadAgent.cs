/*
 * Downloads a version's installer into the install-data cache folder with progress reporting and
 * cancellation, then lets the caller check the saved file's signing certificate. StartAgent does
 * nothing, so the caller drives DownloadAsync, optionally Cancel, then the certificate check on
 * the returned path, and Cleanup disposes the downloader.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;

namespace Tutor.Logic.Update
{
    /// <summary>
    /// Agent for updater to download new version installer
    /// </summary>
    public class UpdateDownloadAgent : BaseAgent
    {
        // expected signer name of the installer certificate
        private const string SignProductName = "示例软件有限公司";
        private const int DefaultUpdateDownloadTimeout = 300;

        private readonly string _url;
        private readonly string _version;

        private static readonly string CacheFolder = FileHelper.GetInstallDataCacheFolder();


        /// <summary>
        /// Callback function for caller side to receive report of download progress
        /// </summary>
        public Action<long/* bytesReceived*/, long /*total bytes to receive*/> DownloadProgressUpdateHandler { get; set; }

        private FileDownloader _downloader;

        public UpdateDownloadAgent(string url, string version)
        {
            FileHelper.CreateDirectory(CacheFolder);
            _url = url;
            _version = version;
        }

        public override void StartAgent()
        {
            // this agent do nothing on start, just expose interface for to call
        }

        public void Cancel()
        {
            _downloader?.Cancel();
        }

        public async Task<Tuple<DownloadResult, string>> DownloadAsync()
        {
            // The target is the cache folder plus the version and ".exe", so version 2.1.0 is
            // saved as 2.1.0.exe and every call for that version writes the same path.
            var filename = GetTargetFileUrl(_version);

            // A downloader from an earlier call is disposed before it is replaced, so only one is
            // held and Cancel reaches the latest one.
            _downloader?.Dispose();
            _downloader = null;
			_downloader = new FileDownloader(_url, filename)
            {
                DownloadProgressChanged = (bytesReceived, totalBytesToReceive) =>
                {
                    DownloadProgressUpdateHandler?.Invoke(bytesReceived, totalBytesToReceive);
                }
            };

            // delete file exist
            FileHelper.TryDeleteFile(filename);

            var retValue = await _downloader.DownloadAsync(DefaultUpdateDownloadTimeout, "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:54.0) Gecko/20100101 Firefox/54.0");

            // Pairs the downloader's result with the path; the path is returned for every result
            // value.
            return new Tuple<DownloadResult, string>(retValue, filename);
        }

        private string GetTargetFileUrl(string version)
        {
            var fileName = version + ".exe";

            var targetFilePath = Path.Combine(CacheFolder, fileName);
            return targetFilePath;
        }

        public bool VerifySylafenCertificate(string filePath)
        {
            try
            {
                // Reads the signer certificate embedded in the file's signature; an unsigned or
                // missing file throws, which lands in the catch and yields false.
                var x509 = new X509Certificate2(X509Certificate.CreateFromSignedFile(filePath));

                // Verify certificate
                var verifyResult = IsFileSignatureValid(filePath) && string.Equals(x509.GetNameInfo(X509NameType.SimpleName, false), SignProductName) && x509.Verify();

                return verifyResult;
            }
            catch (Exception e)
            {
                Tutor.Foundation.Util.Logger.CommonLogger.Info($"verify sylafen certificate failed. {e}");
                return false;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustFileInfo
        {
            public uint cbStruct;
            public IntPtr pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        [DllImport("wintrust.dll", ExactSpelling = true)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WinTrustData pWVTData);

        // Checks that the file's Authenticode signature matches its content.
        private static bool IsFileSignatureValid(string filePath)
        {
            var pathPtr = Marshal.StringToHGlobalUni(filePath);
            var fileInfoPtr = IntPtr.Zero;
            try
            {
                var fileInfo = new WinTrustFileInfo { cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo)), pcwszFilePath = pathPtr };
                fileInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
                var data = new WinTrustData
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustData)),
                    dwUIChoice = 2, // WTD_UI_NONE
                    fdwRevocationChecks = 0, // WTD_REVOKE_NONE
                    dwUnionChoice = 1, // WTD_CHOICE_FILE
                    pFile = fileInfoPtr
                };
                // WINTRUST_ACTION_GENERIC_VERIFY_V2
                return WinVerifyTrust(IntPtr.Zero, new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"), ref data) == 0;
            }
            finally
            {
                if (fileInfoPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(fileInfoPtr);
                }
                Marshal.FreeHGlobal(pathPtr);
            }
        }

        public override void Cleanup()
        {
            _downloader?.Dispose();
            _downloader = null;

            base.Cleanup();
        }
    }
}
