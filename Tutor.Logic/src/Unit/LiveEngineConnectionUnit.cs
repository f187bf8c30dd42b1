/*
 * Connects the live engine using the TicketWpf passed to Enter as extra. ConnectEngine fills that
 * ticket in steps: it adds engine parameters from the first stored server-params row, splits
 * stored edge servers into audio and video arrays, and copies the room servers. Each array is
 * marshaled through InteropHelper before the play engine's Connect call. After Connect it reports
 * completion, frees the marshaled arrays, and applies the stored camera, microphone, speaker and
 * auto-gain choices to the device engine. Any exception on this path is logged and reported
 * through ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using static Tutor.Foundation.Util.Logger;
using System.Net.Http;

using Tutor.Logic.Message;
using Tutor.Logic.Sqlite;
using Tutor.Foundation.XML;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Thread;
using Tutor.Logic.ThreadTask;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Logic.URL;
using Newtonsoft.Json.Linq;
using Tutor.Logic.Live;
using Tutor.Logic.Assigner;
using TutorEngineAdapter.sylafen;
using Tutor.EngineWrapper;
using EngineManager = Tutor.EngineWrapper.EngineManager;

namespace Tutor.Logic.Unit
{
    public class LiveEngineConnectionUnit : BaseLogicUnit
    {
        public LiveEngineConnectionUnit()
        {
            UnitId = UnitId.LiveEngineConnectionUnit;
        }

        public override void Enter(object args, Object extra)
        {
            // Context must hold a TicketWpf, because ConnectEngine casts it. Any other type throws
            // InvalidCastException inside the try and ends up as an error report.
            Context = extra;
            ConnectEngine();
        }

        /// <summary> 连接engine </summary>
        private void ConnectEngine()
        {
            CommonLogger.Info(Formatter2, "logic", "connect engine");
            
            try
            {
                // 加载服务器和params
                var engineParams = DbHelper.ServerParamses.ToList().FirstOrDefault();

                // 构造ticketWpf
                var ticket = (TicketWpf)Context;
                // With no server-params row, FirstOrDefault yields null and the null-conditional
                // leaves engine_parameters null.
                ticket.engine_parameters = engineParams?.EngineParams;

                // 加载服务器
                var edgeServers = DbHelper.EdgeServers.ToArray();
                var audioIndex = 0;
                var videoIndex = 0;

                // Both arrays take the total server count because the audio/video split is only
                // known after the loop. For example, 5 servers with 3 audio and 2 video give two
                // arrays of length 5.
                var audioEdgeServers = new EdgeServerWpf[edgeServers.Count()];
                var videoEdgeServers = new EdgeServerWpf[edgeServers.Count()];

                for (var i = 0; i < edgeServers.Length; i++)
                {
                    var item = edgeServers[i];
                    // Servers whose type is neither Audio nor Video are skipped and appear in
                    // neither array.
                    switch ((EdgeServerType)item.EdgeServerType)
                    {
                        case EdgeServerType.Audio:
                            audioEdgeServers[audioIndex++] = item.CopyTo();
                            break;
                        case EdgeServerType.Video:
                            videoEdgeServers[videoIndex++] = item.CopyTo();
                            break;
                    }
                }

                // Trims the unfilled null tail so the marshaled length matches the filled entries.
                // With the 3 audio, 2 video example, the arrays shrink to lengths 3 and 2.
                Array.Resize(ref audioEdgeServers, audioIndex);
                Array.Resize(ref videoEdgeServers, videoIndex);

                // The length stored beside each pointer is the same value later passed to
                // FreeObjectArray.
                ticket.audio_edge_servers = InteropHelper.AllocObjectArray(audioEdgeServers);
                ticket.audio_edge_servers_length = audioEdgeServers.Count();

                ticket.video_edge_servers = InteropHelper.AllocObjectArray(videoEdgeServers);
                ticket.video_edge_servers_length = videoEdgeServers.Count();

                // 加载room服务器
                var roomServers = DbHelper.RoomServers.ToArray();
                var wpfItems = new RoomServerWpf[roomServers.Length];
                for (var i = 0; i < wpfItems.Length; i++)
                {
                    wpfItems[i] = roomServers[i].CopyTo();
                }

                ticket.room_servers = InteropHelper.AllocObjectArray(wpfItems);
                ticket.room_servers_length = roomServers.Count();

                var tuple = EngineManager.GetEngine();
                Tutor.EngineWrapper.TutorEngineAdapter.Connect(tuple.LivePlayEngine, ticket, true);

                // Completion is reported before the arrays are freed and before device settings
                // run. An exception after this point still reaches the catch, so ErrorHandler is
                // invoked after CompleteHandler.
                CompleteHandler?.Invoke(new HttpMessage
                {
                    ExecutionState = TaskExecutionState.PassedNotRemove,
                    StatusCode = HttpStatusCode.OK,
                    UnitId = UnitId
                });

                // 释放内存
                InteropHelper.FreeObjectArray(ticket.audio_edge_servers, typeof(EdgeServerWpf), ticket.audio_edge_servers_length);
                InteropHelper.FreeObjectArray(ticket.video_edge_servers, typeof(EdgeServerWpf), ticket.video_edge_servers_length);
                // roomServers.Count() equals the room_servers_length stored on the ticket, since
                // wpfItems has the same length.
                InteropHelper.FreeObjectArray(ticket.room_servers, typeof(RoomServerWpf), roomServers.Count());

                // The device choices come from a new DeviceHelper and go to LiveDeviceEngine of
                // the same engine tuple used for Connect.
                var deviceHelper = new DeviceHelper();
                DeviceManager.SetUsedCamera(tuple.LiveDeviceEngine, deviceHelper.Device.CameraId);
                DeviceManager.SetUsedMicphone(tuple.LiveDeviceEngine, deviceHelper.Device.MicphoneId);
                DeviceManager.SetUsedSpeaker(tuple.LiveDeviceEngine, deviceHelper.Device.SpeakerId);
                DeviceManager.SetAgcStatus(tuple.LiveDeviceEngine, deviceHelper.Device.MicAutoVolume);
            }
            catch (Exception ex)
            {
                CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", ex.Message, ex.StackTrace, ex.InnerException?.Message);

                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    UnitId = UnitId
                });
            }
        }

        public BaseLiveEngineCallbacks EngineCallback { get; set; }
    }
}
