/*
 * Uploads a leftover crash dump in the background. The shared static Crash.CrashReportInfo is
 * loaded from FileHelper.CrashFilePath or built from AppEnvironment. The upload stamps that report
 * with the dump's write time and a new guid, writes it as XML, zips it with the dump and posts
 * both through CrashHttp. CrashHttp sends the same report as JSON alongside the zip and then
 * deletes FileHelper.CrashFilePath. The whole upload is skipped while that file exists.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using NBug.Core.Reporting.Info;
using NBug.Core.Submission;
using NBug.Core.Submission.Web;
using NBug.Core.Util.Exceptions;
using NBug.Core.Util.Web;
using Tutor.Foundation;
using Tutor.Foundation.Json;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.XML;
using Tutor.Logic.URL;
using Ionic.Zip;
using NBug.Core.Util.Serialization;

namespace Tutor.Logic.Crash
{
    public static class CrashUtil
    {
        /// <summary>
        /// This XML copy goes into the zip; it is separate from FileHelper.CrashFilePath, which
        /// Crash loads and NBugReportExist checks.
        /// </summary>
        static readonly string CrashFilePath = Path.Combine(FileHelper.GetTutorTempFolder(), "lastCrash.xml");
        static readonly string ZipFilePath = Path.Combine(FileHelper.GetTutorTempFolder(), "lastCrash.zip");
        
        /// <summary>
        /// Calls to this method are compiled only where the RELEASE symbol is defined, so other
        /// builds never upload.
        /// </summary>
        [System.Diagnostics.Conditional("RELEASE")]
        public static void UploadCrashReportIfNeeded()
        {
            Task.Factory.StartNew(() =>
            {
                // An existing report at FileHelper.CrashFilePath blocks this upload;
                // CrashHttp.Send deletes that file once it has run.
                if (NBugReportExist())
                {
                    return;
                }

                var fileNames = Directory.GetFiles(FileHelper.GetTutorTempFolder(), FileHelper.DumpFileName,
                    SearchOption.TopDirectoryOnly);
                if (fileNames.Length == 0)
                {
                    return;
                }

                // Only the first match is processed; any further dump files stay in place.
                var fileInfo = new FileInfo(fileNames[0]);
                
                var guid = Guid.NewGuid().ToString();
                Crash.CrashReportInfo.Timestamp = TimeManager.ToUnixMillisecond(fileInfo.LastWriteTime);
                Crash.CrashReportInfo.Guid = guid;
                // Stamps the shared report before it is written, so the XML in the zip and the
                // JSON sent by CrashHttp carry the same guid and timestamp.
                Crash.SerializerToFile(CrashFilePath);
                try
                {
                    // Clears any archive left from an earlier attempt before a new one is built.
                    FileHelper.TryDeleteFile(ZipFilePath);
                    using (var zip = new ZipFile())
                    {
                        // An empty directory path places each entry at the root of the archive.
                        zip.AddFile(fileInfo.FullName, string.Empty);
                        zip.AddFile(CrashFilePath, string.Empty);
                        zip.Save(ZipFilePath);
                    }

                    // CrashHttp.Send logs web failures and returns true, so this catch mainly sees
                    // zip and file errors.
                    var sender = new CrashHttp(string.Format("Type=Http;Url={0}", UrlFactory.GetCrashUrl()));
                    using (var stream = File.OpenRead(ZipFilePath))
                    {
                        sender.Send(ZipFilePath, stream, null, null);
                    }
                    FileHelper.TryDeleteFile(ZipFilePath);
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Error(e, "Process dump file failed");
                }
                finally
                {
                    // Dump and XML are deleted whether or not the upload succeeded, so each dump
                    // gets only one attempt.
                    FileHelper.TryDeleteFile(fileInfo.FullName);
                    FileHelper.TryDeleteFile(CrashFilePath);
                }
            });
        }

        private static bool NBugReportExist()
        {
            return File.Exists(FileHelper.CrashFilePath);
        }

    }




    public static class Crash
    {
        public static CrashReportInfo CrashReportInfo { get; set; }
        /// <summary>
        /// Initialized before the static constructor body runs, so the constructor can test this
        /// path.
        /// </summary>
        public static string FileName { get; set; } = FileHelper.CrashFilePath;

        /// <summary>
        /// A report file that exists and parses is kept as it is; otherwise a fresh report is
        /// filled from AppEnvironment, with episode and user ids left at 0.
        /// </summary>
        static Crash()
        {
            if (File.Exists(FileName) && ReadFromFile())
            {
                return;
            }

            CrashReportInfo = new CrashReportInfo();
            CrashReportInfo.ProductId = AppEnvironment.Product.ProductId;
            CrashReportInfo.AppVersion = AppEnvironment.AppVersion;
            CrashReportInfo.OsVersion = AppEnvironment.OsVersion;
            CrashReportInfo.DeviceId = AppEnvironment.DeviceId;
            CrashReportInfo.EpisodeId = 0;
            CrashReportInfo.UserId = 0;
            CrashReportInfo.Custom = AppEnvironment.OsArch;
        }

        /// <summary>
        /// FileName must exist: the reader is opened outside the try, so only parse failures are
        /// caught, logged and turned into false. DTDs are rejected and no external resolver is
        /// used.
        /// </summary>
        public static bool ReadFromFile()
        {
            using (var reader = new StreamReader(FileName))
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(CrashReportInfo));
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    CrashReportInfo = (CrashReportInfo)serializer.Deserialize(XmlReader.Create(reader, settings));
                    return true;
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Warn(e, "Crash");
                    return false;
                }
            }
        }

        public static void RemoveFile()
        {
            FileHelper.TryDeleteFile(FileName);
        }

        /// <summary>
        /// Replaces FileName with the current report as UTF-8 XML; any failure, including one from
        /// the delete, is logged and the write is skipped.
        /// </summary>
        public static void SerializerToFile()
        {
            try
            {
                FileHelper.DeleteFile(FileName);

                using (var writer = new StreamWriter(FileName, false, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(CrashReportInfo));
                    serializer.Serialize(writer, CrashReportInfo);
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Crash");
            }
        }

        /// <summary>
        /// Same as the overload above, but writes to the given path instead of FileName.
        /// </summary>
        public static void SerializerToFile(string filePath)
        {
            try
            {
                FileHelper.DeleteFile(filePath);

                using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(CrashReportInfo));
                    serializer.Serialize(writer, CrashReportInfo);
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Crash");
            }
        }
    }

    public class CrashHttpFactory : HttpFactory
    {
        /// <summary>
        /// Declared with new rather than override, so it returns a CrashHttp only when called
        /// through a CrashHttpFactory-typed reference.
        /// </summary>
        public new IProtocol FromConnectionString(string connectionString)
        {
            return new CrashHttp(connectionString);
        }
    }

    public class CrashHttp : Http
    {
        public CrashHttp(string connectionString)
            : base(connectionString)
        {
        }

        public CrashHttp()
        {
        }

        /// <summary>
        /// Rewinds the stream before building the form and again after the upload, so the caller's
        /// stream is left at its start. The report and exception arguments are not used; the form
        /// carries Crash.CrashReportInfo as indented JSON plus the zip.
        /// </summary>
        public override bool Send(string fileName, Stream file, Report report, SerializableException exception)
        {
            file.Position = 0;

            var form = StreamUpload.Create();
            form.Add("infoJson", JsonHelper.ObjectToString(Crash.CrashReportInfo, Newtonsoft.Json.Formatting.Indented));
            form.Add(file, "crashFile", fileName, "application/zip");

            try
            {
                var response = form.Upload(Url).Response();
                Logger.CommonLogger.Info(response);
            }
            catch (System.Net.WebException webException)
            {
                // Only WebException is caught; other exceptions still run the finally and then
                // propagate to the caller.
                Logger.CommonLogger.Warn(webException, "CrashHttp");
            }
            finally
            {
                // Deleting the report file clears the block that NBugReportExist checks on later
                // runs.
                Crash.RemoveFile();
            }

            file.Position = 0;

            return true;
        }
    }
}
