/*
 * Runs a background task that drains queued batches of replay packets and routes each packet by
 * chunk type. Audio and video RTP or RTCP payloads go to the replay engine as native packets,
 * UserData is parsed into a proto for the constructor's handler, and ConfirmSeek markers release a
 * waiting Barrier. Producers call EnqueueReplayPackets, which wakes the worker through
 * _resetEvent. Pause sets a flag that the worker checks before each batch, and while it is set the
 * worker sleeps on _pauseEvent until Start. Seek registers a barrier under its seek id and queues
 * a marker, so the seeker is released only after every batch queued before it has been dispatched.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Collections.Generic;
using sylafen = TutorEngineAdapter.sylafen;
using Tutor.Foundation.Proto;
using NLog;
using Tutor.Foundation.NativeApi;
using Tutor.Logic;
using Tutor.Logic.Live;

namespace Tutor.Student.Replay
{
	public class ReplayPacketDispatcher
    {
	    private ConcurrentQueue<ReplayPacket[]> _packetQueue;
	    private AutoResetEvent _resetEvent = new AutoResetEvent(false);
	    private AutoResetEvent _pauseEvent = new AutoResetEvent(false);

	    /// <summary>
	    /// Starts false, so the worker dispatches from construction onward without a Start call.
	    /// </summary>
	    private volatile bool _isPause;
	    private volatile bool _isStop;

	    private Task _workTask;
	    private Action<ProtoUnknown> _protoHandler; 
        private ConcurrentDictionary<long, Barrier> _barriers = new ConcurrentDictionary<long, Barrier>();

        public ReplayPacketDispatcher(Action<ProtoUnknown> protoHandler)
        {
            _protoHandler = protoHandler;
            _packetQueue = new ConcurrentQueue<ReplayPacket[]>();
            // Captured as locals so the worker keeps using the same queue and dictionary after
            // Destroy sets the fields to null.
            var packetQueue = _packetQueue;
            var barriers = _barriers;
            _workTask = Task.Factory.StartNew(() =>
            {
                while (!_isStop)
                {
                    if (_isPause)
                    {
                        // Start sets _pauseEvent; the continue re-checks _isStop and _isPause
                        // after waking.
                        _pauseEvent.WaitOne();
                        continue;
                    }

                    ReplayPacket[] packets = null;
                    packetQueue.TryDequeue(out packets);
                    if (packets != null)
                    {
                        foreach (var packet in packets)
                        {
                            switch (packet.Type)
                            {
                                case ReplayDataChunkType.AudioRtcp:
                                    DispatcherMediaPacket(packet,true, false);
                                    break;
                                case ReplayDataChunkType.AudioRtp:
                                    DispatcherMediaPacket(packet,true, true);
                                    break;
                                case ReplayDataChunkType.VideoRtcp:
                                    DispatcherMediaPacket(packet,false, false);
                                    break;
                                case ReplayDataChunkType.VideoRtp:
                                    DispatcherMediaPacket(packet,false, true);
                                    break;
                                case ReplayDataChunkType.UserData:
                                    var proto = packet.ParseByteToProto();
                                    DispatcherProto(proto);
                                    break;
                                // The marker's Npt carries the seek id. TryRemove is atomic, so
                                // only one of this branch and Pause can take and signal a given
                                // barrier.
                                case ReplayDataChunkType.ConfirmSeek:
                                    Barrier barrier = null;
                                    barriers.TryRemove(packet.Npt, out barrier);
                                    if (barrier != null)
                                    {
                                        barrier.SignalAndWait();
                                    }

                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Waits only when the queue is still empty. A Set from
                        // EnqueueReplayPackets that lands between the dequeue and this wait stays
                        // latched in the AutoResetEvent, so that batch is still picked up.
                        if (packetQueue.Count == 0)
                            _resetEvent.WaitOne();
                    }
                }
            });
        }


	    public void EnqueueReplayPackets(ReplayPacket[] packets)
	    {
		    _packetQueue.Enqueue(packets);
            _resetEvent.Set();
		}

	    public void Start()
	    {
		    if (!_isPause)
			    return;
		    _isPause = false;
		    _pauseEvent.Set();
	    }

	    public void Pause()
	    {
		    if (_isPause)
			    return;	   
		    _isPause = true;
		    // Releases every pending seek barrier, because the paused worker will not dequeue
		    // their ConfirmSeek markers.
		    if (_barriers.Count > 0)
		    {
			    foreach (var pair in _barriers)
			    {
				    Barrier removed;
				    if (_barriers.TryRemove(pair.Key, out removed))
					    removed.SignalAndWait();
			    }
		    }
        }

        /// <summary>
        /// SignalAndWait blocks the calling thread, here or on the worker, until the barrier's
        /// other participants also signal. The int seek id becomes the long key that matches the
        /// marker's Npt.
        /// </summary>
        public void Seek(int seekId, Barrier barrier)
        {
	        if (_isPause)
	        {
                // not playing yet, just update ui
                barrier.SignalAndWait();
                return;
            }
            _barriers.TryAdd(seekId,barrier);
            EnqueueReplayPackets(new ReplayPacket[] { new ReplayPacket(seekId, null, ReplayDataChunkType.ConfirmSeek) });
        }

        public void Destroy()
	    {
            // Setting both events wakes the worker wherever it waits, so it can observe _isStop
            // and leave its loop.
            _isStop = true;
            _resetEvent.Set();
            _pauseEvent.Set();
            _protoHandler = null;
            _packetQueue = null;
            _barriers = null;
        }

	    private void DispatcherProto(ProtoUnknown proto)
	    {
		    _protoHandler?.Invoke(proto);
	    }

	    /// <summary>
	    /// Copies the payload into native memory, passes it to the replay engine with the audio and
	    /// RTP flags, then frees it. The packet is dropped when no replay engine exists.
	    /// </summary>
	    public void DispatcherMediaPacket(ReplayPacket packet, bool isAudio, bool isRtp)
        {
	        var replayEngine = EngineManager.ReplayEngineTuple;
	        if (replayEngine == null) return;

            IntPtr ptr = InteropHelper.AllocByteArray(packet.PayLoad, false);
	        var sylafenPacket = new sylafen.Packet
	        {
		        data = ptr,
		        size = (uint) packet.PayLoad.Length
	        };
	        replayEngine.ReceivePacket(sylafenPacket, new sylafen.PacketInfo
			{
	            	is_audio = isAudio,
                    is_rtp = isRtp,
	        });
            InteropHelper.FreeObject(ptr, ptr.GetType());
        }
    }
}
