/*
 * Dialog message carrying a path, a type, an untyped payload and an optional CloseAction callback.
 */
using System;

namespace Tutor.Logic.Message
{
    public class H5DialogMessage : BaseMessage
    {
        public string Path { get; set; }

        public Action CloseAction { get; set; }

        public H5DialogMessageType Type { get; set; }

        public object Data { get; set; }

        public H5DialogMessage()
        {
        }
    }
}
