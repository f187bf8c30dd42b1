/*
 * Builds a ProtoTuple for a protobuf message type and sends it through
 * TutorLiveEngineCenter.SendUserData, either as constructed or after a caller-supplied callback
 * fills it in.
 */
using System;
using ProtoBuf;
using Tutor.Foundation.Proto;

namespace Tutor.Logic.Live
{
    public static class LiveEngineHelper
    {
        public static void SendProto<T>(Action<T> decorate) where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            T proto = tuple.Proto;
            // The callback changes tuple.Proto in place before the send, and a null decorate
            // throws here before anything is sent.
            decorate.Invoke(proto);
            TutorLiveEngineCenter.SendUserData(tuple);
        }

        public static void SendProto<T>() where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            T proto = tuple.Proto;
            TutorLiveEngineCenter.SendUserData(tuple);
        }
    }
}
