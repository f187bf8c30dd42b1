/*
 * Declares four single-method callback interfaces, one per message kind, each receiving its own
 * message type from Tutor.Logic.Message.
 */
using Tutor.Logic.Message;

namespace Tutor.Logic.ViewModel
{
	public interface IEngineMessageHandler
	{
		/// <summary>
		/// 当收到引擎消息时。
		/// </summary>
		void OnEngineMessage(EngineMessage message);
	}

	public interface IReplayPlayerMessageHandler
	{
		/// <summary>
		/// 当收到复盘消息时。
		/// </summary>
		void OnReplayMessage(ReplayPlayerMessage message);
	}

	public interface IProtoMessageHandler
	{
		/// <summary>
		/// 当收到Protobuf消息时。
		/// </summary>
		void OnProtoMessage(ProtoMessage proto);
	}

	public interface IMediaPlayerEngineMessageHandler
	{
		/// <summary>
		/// Receives a MediaPlayerEngineMessage, a separate type from the EngineMessage handled by
		/// IEngineMessageHandler.
		/// </summary>
		void OnMediaPlayerEngineMessage(MediaPlayerEngineMessage message);
	}
}
