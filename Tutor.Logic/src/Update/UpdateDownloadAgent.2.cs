/*
 * Downloads a version's installer into the install-data cache folder as soon as the agent starts,
 * and passes completion, failure and progress to the caller's handlers. Separately, it checks a
 * file's signature and signer certificate. StartAgent runs Download with the URL and version given
 * to the constructor, and Cancel stops the current downloader. The certificate check combines a
 * WinVerifyTrust call, built from the nested marshalling classes, with a signer-name match and a
 * chain check of the embedded certificate.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;

namespace Tutor.Logic.Update
{
    /// <summary>
    /// 更新程序下载代理
    /// </summary>
    public class UpdateDownloadAgent : BaseAgent
    {
        /// <summary>
        /// Resolved once for the type and shared by every instance. The constructor creates the
        /// folder, so Download can write into it.
        /// </summary>
        private static readonly string CacheFolder = FileHelper.GetInstallDataCacheFolder();
        private const string SignProductName = "Sample Vendor Co., Ltd.";

        public Action<string> DownloadFinishHandler { get; set; }
        public Action DownloadErrorHandler { get; set; }
        public Action<long, long> DownloadProgressUpdateHandler { get; set; }

        private readonly string _url;
        private readonly string _version;
        /// <summary>
        /// Holds the downloader of the latest Download call, so that Cancel reaches it.
        /// </summary>
        private FileDownloader _downloader;

        public UpdateDownloadAgent(string url, string version)
        {
            FileHelper.CreateDirectory(CacheFolder);
            _url = url;
            _version = version;
        }

        /// <summary>
        /// 启动检测任务
        /// </summary>
        public override void StartAgent()
        {
            Download(_url, _version);
        }

        public void Cancel()
        {
            _downloader?.Cancel();
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="url"></param>
        /// <param name="version"></param>
        private void Download(string url, string version)
        {
            // The target is the cache folder plus the version and ".exe". Version 2.1.0 becomes
            // 2.1.0.exe, so every start for that version writes the same path.
            var targetPath = GetTargetFileUrl(version);
            // An earlier downloader is disposed before it is replaced, so only one is held at a
            // time.
            _downloader?.Dispose();
            _downloader = null;
            _downloader = new FileDownloader(url, targetPath)
            {
                CompleteHandler = (result) =>
                {
                    DownloadFinishHandler?.Invoke(result);
                },
                FailureHandler = () =>
                {
                    DownloadErrorHandler?.Invoke();
                },
                DownloadProgressChanged = (bytesReceived, totalBytesToReceive) =>
                {
                    DownloadProgressUpdateHandler?.Invoke(bytesReceived, totalBytesToReceive);
                }
            };
            // Any file already at the target path is removed before the new download writes it.
            FileHelper.TryDeleteFile(targetPath);
            // The downloader is given a fixed browser user agent and 300 as its second argument.
            // The outcome reaches the caller only through the handlers set above.
            _downloader.DownloadAsync("Mozilla/5.0 (Windows NT 10.0; WOW64; rv:54.0) Gecko/20100101 Firefox/54.0", 300);
        }

        /// <summary>
        /// 获取文件存储路径
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private string GetTargetFileUrl(string version)
        {
            return Path.Combine(CacheFolder, $"{version}.exe");
        }

        /// <summary>
        /// 验证文件的数字签名
        /// </summary>
        /// <param name="filePath"></param>
        public bool VerifySylafenCertificate(string filePath)
        {
            try
            {
                // Reads the signer certificate embedded in the file's signature. An unsigned or
                // missing file throws, which lands in the catch and returns false.
                var cert2 = new X509Certificate2(X509Certificate.CreateFromSignedFile(filePath));
                // All three checks must pass: WinVerifyTrust accepts the signature, the
                // certificate's simple name equals SignProductName ordinally and case-sensitively,
                // and the certificate chain verifies. The && stops at the first failure.
                return IsFileSignatureValid(filePath) && string.Equals(cert2.GetNameInfo(X509NameType.SimpleName, false), SignProductName) && cert2.Verify();
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Info($"verify sylafen certificate failed. {ex}");
                return false;
            }
        }

        /// <summary>
        /// The action id passed to WinVerifyTrust.
        /// </summary>
        private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Sequential Unicode layout lets the marshaller build the native file-info block, with the
        /// path string turned into a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustFileInfo
        {
            /// <summary>
            /// WinVerifyTrust expects cbStruct to hold the marshalled size of the structure, so it
            /// is filled in at construction.
            /// </summary>
            public uint cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
            public string pcwszFilePath;
            public IntPtr hFile = IntPtr.Zero;
            public IntPtr pgKnownSubject = IntPtr.Zero;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustData
        {
            public uint cbStruct = (uint)Marshal.SizeOf(typeof(WinTrustData));
            public IntPtr pPolicyCallbackData = IntPtr.Zero;
            public IntPtr pSIPClientData = IntPtr.Zero;
            /// <summary>
            /// dwUIChoice 2 shows no UI. dwUnionChoice 1 tells WinVerifyTrust that pFile points to
            /// a file-info block.
            /// </summary>
            public uint dwUIChoice = 2;
            public uint fdwRevocationChecks = 0;
            public uint dwUnionChoice = 1;
            public IntPtr pFile = IntPtr.Zero;
            public uint dwStateAction = 0;
            public IntPtr hWVTStateData = IntPtr.Zero;
            public IntPtr pwszURLReference = IntPtr.Zero;
            public uint dwProvFlags = 0;
            public uint dwUIContext = 0;
        }

        /// <summary>
        /// Because WinTrustData is a class, it is passed as a pointer to its marshalled copy.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, [In] WinTrustData pWVTData);

        /// <summary>
        /// 校验文件签名的完整性
        /// </summary>
        private static bool IsFileSignatureValid(string filePath)
        {
            var fileInfo = new WinTrustFileInfo { pcwszFilePath = filePath };
            // pFile needs an unmanaged address, so the file info is copied into COM task memory
            // first.
            var filePtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            Marshal.StructureToPtr(fileInfo, filePtr, false);
            try
            {
                var data = new WinTrustData { pFile = filePtr };
                // WinVerifyTrust returns 0 when the signature is trusted. Any other code means
                // invalid here.
                return WinVerifyTrust(IntPtr.Zero, WintrustActionGenericVerifyV2, data) == 0;
            }
            finally
            {
                // DestroyStructure frees the path string that the marshaller allocated inside the
                // block. Only then is the block itself freed.
                Marshal.DestroyStructure(filePtr, typeof(WinTrustFileInfo));
                Marshal.FreeCoTaskMem(filePtr);
            }
        }
    }
}
