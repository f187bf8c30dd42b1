/*
 * Saves the results of the video edge, audio edge and room server tests to the local database when
 * engine messages from those test units reach this translator, and leaves messages from any other
 * unit untouched.
 */
using Tutor.Logic.Message;
using Tutor.Foundation.json;
using Tutor.Logic.Sqlite;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public class PincodeDataTranslator : DataTranslator
    {
        public PincodeDataTranslator(BaseModel model)
            : base(model)
        {

        }

        /// <summary>
        /// Stores server test results locally and marks the message handled so later translators
        /// skip it; a null or unmatched Server is passed to DbHelper as null.
        /// </summary>
        protected override void TranslateEngineData(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            // A message already marked handled is skipped, so its result is never written a second
            // time.
            if (message.Handled)
            {
                return;
            }

            switch (message.UnitId)
            {
                case Tutor.Logic.Unit.UnitId.VideoEdgeServerTestUnit:
                    {
                        // The edge server cases cast Server to EdgeServerWpf and the room case to
                        // RoomServerWpf, so a message that is not an EngineTestMessage also
                        // reaches DbHelper as null.
                        DbHelper.UpdateVideoEdgeServer((message as EngineTestMessage)?.Server as TutorEngineAdapter.sylafen.EdgeServerWpf);
                        message.Handled = true;
                        break;
                    }
                case Tutor.Logic.Unit.UnitId.AudioEdgeServerTestUnit:
                    {
                        DbHelper.UpdateAudioEdgeServer((message as EngineTestMessage)?.Server as TutorEngineAdapter.sylafen.EdgeServerWpf);
                        message.Handled = true;
                        break;
                    }
                case Tutor.Logic.Unit.UnitId.RoomServerTestUnit:
                    {
                        DbHelper.UpdateRoomServer((message as EngineTestMessage)?.Server as TutorEngineAdapter.sylafen.RoomServerWpf);
                        message.Handled = true;
                        break;
                    }
                // Other unit ids keep Handled false, so later handlers can still process them.
                default:
                    {
                        break;
                    }
            }
        }
    }
}
