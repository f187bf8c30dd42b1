/*
 * Wraps a new ProtoTuple<T> around a protocol message, lets the caller fill in the inner message
 * when a decorate action is given, and hands the tuple to TutorLiveEngineCenter.SendUserData.
 */
using System;
using Tutor.Foundation.Proto;

namespace Tutor.Logic.Live
{
    public static class LiveEngineHelper
    {
        public static void SendProto<T>(Action<T> decorate) where T : ProtoBuf.IExtensible
        {
            var proto = new ProtoTuple<T>();
            var pureProto = proto.Proto;
            decorate(pureProto);
            TutorLiveEngineCenter.SendUserData(proto);
        }

        public static void SendProto<T>() where T : ProtoBuf.IExtensible
        {
            var proto = new ProtoTuple<T>();
            var pureProto = proto.Proto;
            TutorLiveEngineCenter.SendUserData(proto);
        }
    }
}
