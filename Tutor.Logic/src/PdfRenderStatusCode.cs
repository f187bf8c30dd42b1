/*
 * Gives the outcome codes for rendering a PDF page to a bitmap. Zero means success, and each
 * nonzero code marks a distinct step that failed.
 */
using Tutor.Logic.Net;
using System.Windows;
using Tutor.Logic;
using NLog;
using Tutor.Logic.URL;
using Tutor.Foundation;
using LogManager = NLog.LogManager;
using Tutor.Logic.Config;
using Tutor.Foundation.Platform;
using Tutor.Foundation.Interface;
using PdfiumViewer;
using System.Windows.Threading;

namespace Tutor.Logic
{
    namespace Pdf
    {

        public enum PdfRenderStatusCode
        {
            Success = 0,
            ConvertImageError = 1, //Pdf 页面渲染到内存中为 Bitmap 时发生了错误
            ConvertBitMapError = 2,// Pdf 页面 Bitmap 转存为文件时候发生了错误
            ReadCacheFileError = 3, // 从缓存文件中读取到 Bitmap 时发生了错误
            ReadPdfFileError = 4,
        }
    }
}
