/*
 * Event data carrying an image id and an image size, both set once in the constructor and
 * read-only to other code.
 */
using System;
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class SendImageMessageEventArgs : EventArgs
    {
        public SendImageMessageEventArgs(string imageId, Size imageSize)
        {
            ImageId = imageId;
            ImageSize = imageSize;
        }
        public string ImageId { get; private set; }

        public Size ImageSize { get; private set; }
    }
}
