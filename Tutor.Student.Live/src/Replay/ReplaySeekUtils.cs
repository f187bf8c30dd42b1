/*
 * Builds the room state a seek needs. FetchChunk runs on a task: it dispatches the video packets
 * at the target npt and parses the user-data packets into protos, retrying while none come back.
 * It then feeds the protos to a new SimulateRoom and stores it by seek id. ReplayPacketPlayer
 * takes the room through GetSimulateRoom from its barrier action. Starving and error states go
 * through the constructor's callbacks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util;

using Tutor.Student.MVVM.Model;

namespace Tutor.Student.Replay
{
    public class ReplaySeekUtils
    {
        private readonly Action<bool> _seekStarvingHandler;
        private readonly Action _fetchDataErrorHandler;
        private ReplayPacketDispatcher _dispatcher;
        private MixedReplayPacketStream _stream;
        private SimulateRoomType _simulateRoomType;
        private int _teacherId;

        /// <summary>
        /// Rooms keyed by seek id. Tasks add to it while the player's barrier action removes from
        /// it.
        /// </summary>
        private ConcurrentDictionary<int,SimulateRoom> _simulateRoomDictionary = new ConcurrentDictionary<int,SimulateRoom>();


        public ReplaySeekUtils(MixedReplayPacketStream stream, SimulateRoomType type, int teacherId, ReplayPacketDispatcher packetDispatcher, Action<bool> starvingHandler, Action errorHandler)
        {
            this._stream = stream;
            this._simulateRoomType = type;
            this._teacherId = teacherId;
            this._dispatcher = packetDispatcher;
            this._seekStarvingHandler = starvingHandler;
            this._fetchDataErrorHandler = errorHandler;
        }

        /// <summary>
        /// Removes the room as it reads it, so each room is handed out once; returns null if none
        /// was stored for the id.
        /// </summary>
        public SimulateRoom GetSimulateRoom(int seekId)
        {
            SimulateRoom room = null;
            _simulateRoomDictionary.TryRemove(seekId, out room);
            return room;
        }

        public void FetchChunk(int seekId, long npt, Barrier barrier)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                _seekStarvingHandler.Invoke(true);
                FetchVideoChunk(npt);
                List<ProtoUnknown> packets = FetchUserDataChunk(npt);

                if (packets == null || packets.Count <= 0)
                {
                    // Up to 5 more attempts: the counter passes for 1 to 5 and fails at 6. Each
                    // attempt fetches video and user data again and sleeps 4000 ms after a miss,
                    // so the worst case adds about 20 s.
                    int maxRetryTimes = 5;
                    int curRetryTimes = 1;
                    while (curRetryTimes++ <= maxRetryTimes)
                    {
                        FetchVideoChunk(npt);
                        packets = FetchUserDataChunk(npt);
                        if (packets != null && packets.Count > 0)
                        {
                            break;
                        }
                        Thread.Sleep(4000);
                    }
                    // Starving is cleared before the outcome is known. If every retry came back
                    // empty, the error callback stops the packet player.
                    _seekStarvingHandler.Invoke(false);
                    if (packets == null || packets.Count <= 0)
                    {
                        _fetchDataErrorHandler.Invoke();
                    }
                    else
                    {
                        SimulateRoom simulateRoom = GenerateSimulateRoom();
                        simulateRoom.OnProtos(packets);
                        _simulateRoomDictionary.TryAdd(seekId, simulateRoom);
                    }
                }
                else
                {
                    SimulateRoom simulateRoom = GenerateSimulateRoom();
                    simulateRoom.OnProtos(packets);
                    _simulateRoomDictionary.TryAdd(seekId, simulateRoom);
                    _seekStarvingHandler.Invoke(false);
                }
                }
                catch (Exception)
                {
                    // An exception from fetching, parsing or building the room is reported the
                    // same way as empty data.
                    _seekStarvingHandler.Invoke(false);
                    _fetchDataErrorHandler.Invoke();
                }
                finally
                {
                    // Signals in every outcome, so this participant always counts toward the
                    // player's barrier phase.
                    barrier.SignalAndWait();
                }
            });
        }

        private void FetchVideoChunk(long npt)
        {
            ReplayPacket[] videoPackets = _stream.GetReplayPackets(npt, ReplayDataChunkType.VideoRtp);
            foreach (ReplayPacket packet in videoPackets)
            {
                _dispatcher?.DispatcherMediaPacket(packet, false, true);
            }
        }

        private List<ProtoUnknown> FetchUserDataChunk(long npt)
        {
            ReplayPacket[] packets = _stream.GetReplayPackets(npt, ReplayDataChunkType.UserData);
            // A null result is passed on as null, while an empty array gives an empty list; the
            // caller treats both as no data.
            if (packets == null)
            {
                return null;
            }

            return packets.Select(packet => packet.ParseByteToProto()).ToList();
        }

        /// <summary>
        /// Any room type other than the three listed gives null.
        /// </summary>
        private SimulateRoom GenerateSimulateRoom()
        {
            switch (_simulateRoomType)
            {
                case SimulateRoomType.Tutorial:
                    return new TutorialReplaySimulateRoom(_teacherId);
                case SimulateRoomType.Small:
                    return new SmallReplaySimulateRoom();
                case SimulateRoomType.Large:
                    return new LargeReplaySimulateRoom();
                default:
                    return null;
            }
        }
    }
}
