/*
 * Copies lesson-room data carried by HTTP messages into local storage and into the page model.
 * TranslateHttpData overrides the DataTranslator hook and picks a handler by the message's UnitId.
 * Server content replaces the room-server, edge-server and server-parameter tables. Keynote
 * resources and the exercise are fetched by receipt keys and set on the LessonRoomPageModel that
 * the constructor passes to the base class.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.Util;
using Tutor.Logic.Assigner;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.Sqlite;
using Tutor.Logic.Unit;
using Tutor.Logic.ViewModel;
using Tutor.Student.Logic.Model;
using System.Collections.Generic;
using Tutor.Student.Logic.Unit;
using Tutor.Logic;
using Tutor.Foundation.json;

namespace Tutor.Student.MVVM.ViewModel
{
    public class LessonLiveDataTranslator : DataTranslator
    {
        public LessonLiveDataTranslator(BaseModel model)
            : base(model)
        {
        }

        protected override void TranslateHttpData(HttpMessage message)
        {
            if (message == null) return;

            // Unit ids other than these three fall through untouched, so their Handled flag keeps
            // whatever value it already had.
            switch (message.UnitId)
            {
                case UnitId.ServerContentUnit:
                    // Only this branch writes Handled: true once the server lists are stored,
                    // false when the fetch yields nothing or storing throws.
                    message.Handled = UpdateServers();
                    break;
                case UnitId.KeynoteCheckSumUnit:
                    this.UpdateKeynoteCheckSum(KeynoteCheckSumUnit.KeynoteCheckSumReceipt);
                    break;
                case UnitId.ExerciseUnit:
                    this.OnExercise();
                    break;
            }
        }
        private bool UpdateServers()
        {
            bool autoRemove = false;
            // The ref flag serves as the success signal; if Get leaves it false, the method
            // returns false without touching any table.
            var dataHolder = InterStorage.Get<RoomServerAndEdgeServerVO>(ServerContentMessage.ServerContentReceipt, ref autoRemove);
            if (!autoRemove)
            {
                return autoRemove;
            }

            try
            {
                // All three tables are emptied before the transaction opens, so the inserts that
                // follow always start from empty tables.
                DbHelper.ClearDb<RoomServerItem>();
                DbHelper.ClearDb<EdgeServerItem>();
                DbHelper.ClearDb<ServerParams>();
                using (TransactionHelper ticket = new TransactionHelper(DbHelper.DbConnection))
                {
                    var model = new ServerParams
                    {
                        ExpiredTime = dataHolder.ExpiredTime,
                        EngineParams = dataHolder.EngineParams.ToString()
                    };
                    DbHelper.Insert(model, "Id");

                    var rsList = new List<RoomServerItem>();
                    foreach (var item in dataHolder.RoomServers)
                    {
                        var model2 = new RoomServerItem();
                        model2.CopyValueFrom(item);
                        rsList.Add(model2);
                    }

                    DbHelper.InsertAll(rsList, "Id");



                    var esList = new List<EdgeServerItem>();
                    // Audio and video edge servers share one table and differ only in
                    // EdgeServerType; for example, 2 audio and 3 video entries give 5 rows, with
                    // the first 2 tagged Audio.
                    foreach (var esMode in dataHolder.AudioEdgeServers)
                    {
                        var item = new EdgeServerItem();
                        item.CopyFrom(esMode);
                        item.EdgeServerType = (int)EdgeServerType.Audio;
                        esList.Add(item);
                    }


                    foreach (var esMode in dataHolder.VideoEdgeServers)
                    {
                        var item = new EdgeServerItem();
                        item.CopyFrom(esMode);
                        item.EdgeServerType = (int)EdgeServerType.Video;
                        esList.Add(item);
                    }


                    DbHelper.InsertAll(esList, "Id");
                }
            }
            catch (Exception e)
            {
                // Any failure is logged as a warning with message, stack trace and inner message,
                // and the false that follows reaches message.Handled.
                Logger.CommonLogger.Warn(Logger.Formatter4, "LiveEpsUnitManager", e.Message, e.StackTrace, e.InnerException?.Message);
                autoRemove = false;
            }
            return autoRemove;
        }

        private void UpdateKeynoteCheckSum(long receipt)
        {
            // DataModel must be a LessonRoomPageModel; the as cast yields null for any other type,
            // and the assignment below would then throw.
            var model = (DataModel as LessonRoomPageModel);
            model.Resources = ViewModelHelper.GetResult<IEnumerable<KeynoteResourceItem>>(receipt);
        }

        private void OnExercise()
        {
            var model = (DataModel as LessonRoomPageModel);
            model.Exercise = ViewModelHelper.GetResult<ExerciseVO>(ExerciseUnit.ExerciseReceipt);
        }
    }
}
