#region

using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

#endregion

namespace Tutor.Logic.ViewModel
{
    /// <summary>
    /// Base translator that turns incoming messages into data on DataModel. Subclasses override
    /// only the hooks they need; the base hooks do nothing.
    /// </summary>
    public class DataTranslator
    {
        public Model.BaseModel DataModel { get; set; }

        public DataTranslator(Model.BaseModel model)
        {
            DataModel = model;
        }

        /// <summary>
        /// Runs all three hooks for every message. The cast to UpdateMessage or HttpMessage yields
        /// null when the type doesn't match, so overrides of those hooks must accept null.
        /// </summary>
        public virtual void TranslateData(BaseMessage message)
        {
            TranslateProtoData(message as UpdateMessage);   //translate protocol specified data into user defined object, even if it's null
            TranslateHttpData(message as HttpMessage);      //translate http data
            TranslateEngineData(message);                   //translate engine data
        }

        protected virtual void TranslateProtoData(UpdateMessage message)
        {
        }

        protected virtual void TranslateHttpData(HttpMessage message)
        {
        }

        protected virtual void TranslateEngineData(BaseMessage message)
        {
        }
    }
}
