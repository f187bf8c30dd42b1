/*
 * Declares the contracts that view models implement: a covariant provider of their data model and
 * one handler per message source (proto, replay player, media player engine and engine). Each
 * handler takes a single message object and returns nothing. The file also lists the supported
 * login ways.
 */
using Tutor.Logic.Message;

namespace Tutor.Logic
{
    using Tutor.Foundation;
    using Tutor.Logic.List;
    using Tutor.Logic.Player;
    using Tutor.Logic.Room;
    namespace ViewModel
    {
        // model 对象类型提供者
        public interface IDataModelProvider<out T>
        {
            T DataModel { get; }
        }

        public interface IProtoMessageHandler
        {
            void OnProtoMessage(ProtoMessage proto);
        }

        public interface IReplayPlayerMessageHandler
        {
            void OnReplayMessage(ReplayPlayerMessage message);
        }

        public interface IMediaPlayerEngineMessageHandler
        {
            void OnMediaPlayerEngineMessage(MediaPlayerEngineMessage message);
        }

        public interface IEngineMessageHandler
        {
            void OnEngineMessage(EngineMessage message);
        }

        /// <summary>
        /// LoginWays starts at 1, so a default value of 0 names no login way.
        /// </summary>
        public enum LoginWays
        {
            Password = 1,
            Verification = 2,
            Token = 3
        }
    }
}
