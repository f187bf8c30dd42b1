// Stand-in for PdfiumViewer (outside code no registry serves): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfiumViewer
{
    /// <summary>
    /// Reads the page count and page sizes from the file's page dictionaries (including those packed in
    /// Flate-compressed object streams); Render gives a blank white page of the asked size.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private static readonly Regex PageType = new Regex(@"/Type\s*/Page(?![A-Za-z])");
        private static readonly Regex PagesType = new Regex(@"/Type\s*/Pages(?![A-Za-z])");
        private static readonly Regex ObjStmType = new Regex(@"/Type\s*/ObjStm(?![A-Za-z])");
        private static readonly Regex MediaBox = new Regex(@"/MediaBox\s*\[\s*([-+.\d]+)\s+([-+.\d]+)\s+([-+.\d]+)\s+([-+.\d]+)\s*\]");

        private bool _disposed;

        public int PageCount => PageSizes.Count;

        public IList<SizeF> PageSizes { get; }

        private PdfDocument(IList<SizeF> pageSizes)
        {
            PageSizes = pageSizes;
        }

        /// <summary>
        /// Unlike pdfium, which follows the cross-reference table and the page tree, this takes
        /// pages in file order from every /Type /Page dictionary it finds, so an incrementally
        /// updated file also counts the pages of older revisions.
        /// </summary>
        public static PdfDocument Load(string path)
        {
            var text = Latin1.GetString(File.ReadAllBytes(path));
            var header = text.IndexOf("%PDF-", StringComparison.Ordinal);
            if (header < 0 || header > 1024)
                throw new InvalidDataException($"{path} is not a PDF file");

            var dictionaries = new List<string>();
            ScanDictionaries(text, dictionaries);

            SizeF? inheritedSize = null;
            var pages = new List<string>();
            foreach (var dictionary in dictionaries)
            {
                if (PagesType.IsMatch(dictionary))
                {
                    // Only the first /Pages MediaBox is kept and given to every page that lacks
                    // its own, whereas PDF inherits MediaBox through each page's own chain of
                    // parents.
                    if (inheritedSize == null)
                        inheritedSize = ReadMediaBox(dictionary);
                }
                else if (PageType.IsMatch(dictionary))
                {
                    pages.Add(dictionary);
                }
            }

            if (pages.Count == 0)
                throw new InvalidDataException($"{path}: no page found");

            var sizes = new List<SizeF>();
            foreach (var page in pages)
            {
                // pdfium's page sizes use the CropBox and swap width and height for a /Rotate of
                // 90 or 270 degrees; here only the MediaBox is read.
                var size = ReadMediaBox(page) ?? inheritedSize;
                if (size == null)
                    throw new InvalidDataException($"{path}: page without MediaBox");
                sizes.Add(size.Value);
            }

            return new PdfDocument(sizes.AsReadOnly());
        }

        public Image Render(int page, int width, int height, float dpiX, float dpiY, PdfRenderFlags flags)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(PdfDocument));
            if (page < 0 || page >= PageCount)
                throw new ArgumentOutOfRangeException(nameof(page));

            // No page content is drawn: whatever the flags, the result is a blank white bitmap of
            // the requested size.
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            bitmap.SetResolution(dpiX, dpiY);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
            }
            return bitmap;
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private static SizeF? ReadMediaBox(string dictionary)
        {
            var match = MediaBox.Match(dictionary);
            if (!match.Success)
                return null;

            var box = new float[4];
            for (var i = 0; i < 4; i++)
                box[i] = float.Parse(match.Groups[i + 1].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return new SizeF(Math.Abs(box[2] - box[0]), Math.Abs(box[3] - box[1]));
        }

        /// <summary>
        /// Collects every outermost "&lt;&lt; ... &gt;&gt;" dictionary, skipping stream data; object streams are inflated and scanned too.
        /// </summary>
        private static void ScanDictionaries(string text, List<string> dictionaries)
        {
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length - 1; i++)
            {
                var c = text[i];
                if (depth > 0 && c == '(')
                {
                    i = SkipLiteralString(text, i);
                }
                else if (c == '<' && text[i + 1] == '<')
                {
                    if (depth++ == 0)
                        start = i;
                    i++;
                }
                else if (c == '>' && text[i + 1] == '>' && depth > 0)
                {
                    i++;
                    if (--depth == 0)
                    {
                        var dictionary = text.Substring(start, i + 1 - start);
                        dictionaries.Add(dictionary);
                        i = SkipStream(text, i + 1, dictionary, dictionaries) - 1;
                    }
                }
            }
        }

        private static int SkipLiteralString(string text, int open)
        {
            var nesting = 0;
            for (var i = open; i < text.Length; i++)
            {
                if (text[i] == '\\')
                    i++;
                else if (text[i] == '(')
                    nesting++;
                else if (text[i] == ')' && --nesting == 0)
                    return i;
            }
            return text.Length;
        }

        private static int SkipStream(string text, int position, string dictionary, List<string> dictionaries)
        {
            var i = position;
            while (i < text.Length && char.IsWhiteSpace(text[i]))
                i++;
            if (string.CompareOrdinal(text, i, "stream", 0, 6) != 0)
                return position;

            i += 6;
            if (i < text.Length && text[i] == '\r')
                i++;
            if (i < text.Length && text[i] == '\n')
                i++;
            var end = text.IndexOf("endstream", i, StringComparison.Ordinal);
            if (end < 0)
                return text.Length;

            if (ObjStmType.IsMatch(dictionary) && dictionary.Contains("/FlateDecode"))
                ScanDictionaries(Inflate(Latin1.GetBytes(text.Substring(i, end - i))), dictionaries);

            return end + "endstream".Length;
        }

        private static string Inflate(byte[] zlibData)
        {
            // Skips the two-byte zlib header; DeflateStream reads the raw deflate data after it.
            using (var input = new MemoryStream(zlibData, 2, zlibData.Length - 2))
            using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                deflate.CopyTo(output);
                return Latin1.GetString(output.ToArray());
            }
        }
    }
}
