/*
 * Turns HTTP messages from the tutorial live session into stored server settings and page-model
 * state, covering the same three unit ids as LessonLiveDataTranslator. TranslateHttpData, an
 * override of the DataTranslator hook, routes each message by UnitId to one private handler. The
 * server-content handler swaps the database's room-server, edge-server and parameter rows for the
 * new ones and reports success through message.Handled. The other two handlers assign
 * receipt-keyed results to a LessonRoomPageModel.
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
using Tutor.Foundation.json;
using Tutor.Student.Logic.Unit;
using Tutor.Logic;


namespace Tutor.Student.MVVM.ViewModel
{
    public class TutorialLiveDataTranslator : DataTranslator
    {
        /// <summary>
        /// The model goes to the base class and is read back as DataModel; the keynote and exercise
        /// handlers cast it to LessonRoomPageModel.
        /// </summary>
        public TutorialLiveDataTranslator(BaseModel model)
            : base(model)
        {

        }

        protected override void TranslateHttpData(HttpMessage message)
        {
            // A null message is skipped, so nothing is stored and no flag is set.
            if (message == null) return;

            switch (message.UnitId)
            {
                case UnitId.ServerContentUnit:
                    // Handled is set here and nowhere else, reflecting whether the server content
                    // was found and written without error.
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
            // If Get leaves autoRemove false, the stored result is treated as missing and the
            // existing tables are kept as they are.
            var dataHolder = InterStorage.Get<RoomServerAndEdgeServerVO>(ServerContentMessage.ServerContentReceipt, ref autoRemove);
            if (!autoRemove)
            {
                return autoRemove;
            }

            try
            {
                // The clears run before the transaction is opened, so each call replaces the
                // previous rows instead of appending to them.
                DbHelper.ClearDb<RoomServerItem>();
                DbHelper.ClearDb<EdgeServerItem>();
                DbHelper.ClearDb<ServerParams>();
                using (var ticket = new TransactionHelper(DbHelper.DbConnection))
                {
                    // One parameter row is written per update, with the engine parameters stored
                    // as their ToString text.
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
                    // Both loops append to esList and stamp each row with its kind, so 1 audio and
                    // 1 video server become two rows inserted in one call.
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
                // Errors are logged under the LiveEpsUnitManager tag and turned into a false
                // result instead of propagating.
                Logger.CommonLogger.Warn(Logger.Formatter4, "LiveEpsUnitManager", e.Message, e.StackTrace, e.InnerException?.Message);
                autoRemove = false;
            }
            return autoRemove;
        }

        private void UpdateKeynoteCheckSum(long receipt)
        {
            var model = (DataModel as LessonRoomPageModel);
            model.Resources = ViewModelHelper.GetResult<IEnumerable<KeynoteResourceItem>>(receipt);
        }

        private void OnExercise()
        {
            var model = (DataModel as LessonRoomPageModel);
            // The exercise is looked up under the fixed ExerciseUnit.ExerciseReceipt key rather
            // than a parameter.
            model.Exercise = ViewModelHelper.GetResult<ExerciseVO>(ExerciseUnit.ExerciseReceipt);
        }

    }
}
