/*
 * Exception for page rendering failures; its message is the status code's name, a colon, then the
 * detail text.
 */
using System;

namespace Tutor.Logic.Pdf
{
    public class PdfRenderException : Exception
    {
        public PdfRenderStatusCode Code { get; }

        public PdfRenderException(PdfRenderStatusCode code, string message = null)
            : base($"{Enum.GetName(typeof(PdfRenderStatusCode), code)}: {message}")
        {
            Code = code;
        }
    }
}
