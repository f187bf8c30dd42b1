/*
 * Wraps protocol payloads, H5 dialog requests and replay player commands as messages, and
 * classifies exceptions as transport failures.
 */
using System;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Logic.Message
{
    public static class ExceptionHttpExtension
    {
        /// <summary>
        /// True for web, socket and curl wrapper exceptions, subclasses included. LoginAgent
        /// reports these as NoInternetAccess.
        /// </summary>
        public static bool IsNonHttpException(this Exception exception)
        {
            if (exception is System.Net.WebException ||
                exception is System.Net.Sockets.SocketException ||
                exception is CurlCLIWrapper.CurlException)
                return true;

            return false;
        }
    }

    public class ProtoMessage : BaseMessage
    {
        public ProtoMessage(IProtoUnknown proto)
        {
            ProtoTuple = proto;
        }

        public IProtoUnknown ProtoTuple { get; set; }

        public CommandType CommandType
        {
            // Read from the wrapped proto on every access, so it throws if ProtoTuple is null.
            get { return ProtoTuple.TypeValue; }
        }
    }

    public class H5DialogMessage : BaseMessage
    {
        public string Path { get; set; }

        public Action CloseAction { get; set; }
        public H5DialogMessageType Type { get; set; }
        public object Data { get; set; }
    }

    public class ReplayPlayerMessage : BaseMessage
    {
        public ReplayPlayerMessageType MessageType { get; set; }
        public long Npt { get; set; }
        public object SimulateRoom { get; set; }
    }
}
