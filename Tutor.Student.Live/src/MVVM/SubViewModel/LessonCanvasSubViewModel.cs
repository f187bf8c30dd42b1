/*
 * The whiteboard of the older lecture room (live and replay): the strokes of the page on screen,
 * rebuilt from the room model's stroke info and kept up to date with the teacher's strokes,
 * drawn at the canvas size the page reports.
 */
using System.Linq;
using System.Windows.Ink;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Logic.Model;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LessonCanvasSubViewModel : TutorSubViewModel
    {
        private readonly PointCanvasModel _canvasModel = new PointCanvasModel();
        private StrokeCollection _strokes;

        public LessonCanvasSubViewModel(TutorViewModel vm) : base(vm)
        {
        }

        public StrokeCollection Strokes
        {
            get { return _strokes ?? (_strokes = _canvasModel.Strokes); }
            private set { Set(() => Strokes, ref _strokes, value); }
        }

        public double CanvasWidth { get; set; }

        public double CanvasHeight { get; set; }

        private LessonRoomPageModel Model => ParentViewModel?.DataModel as LessonRoomPageModel;

        /// <summary>
        /// Starts the canvas over with the strokes of the room's stroke info, when they belong to
        /// the page on screen.
        /// </summary>
        public void InitCanvasModelWithStrokeInfo()
        {
            _canvasModel.ClearAll();
            var strokeInfo = Model?.StrokeInfo;
            if (strokeInfo != null && strokeInfo.PageId == Model.CurrentPageId)
            {
                _canvasModel.AddStrokes(strokeInfo.ProtoData.Stroke.Cast<IStrokeProto>().ToList());
            }
        }

        /// <summary>
        /// Draws the canvas model's strokes at the current canvas size.
        /// </summary>
        public void GetStrokesFromCanvasModel()
        {
            if (CanvasWidth > 0 && CanvasHeight > 0)
            {
                _canvasModel.RedrawStrokes(CanvasWidth, CanvasHeight);
            }
            Strokes = _canvasModel.Strokes;
        }

        public override void OnUpdateMessage(UpdateMessage message)
        {
            var proto = (message.Data1 as ProtoTuple)?.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStroke:
                    var stroke = proto as StrokeProto;
                    if (stroke != null && Model != null && stroke.CurrentPageId == Model.CurrentPageId)
                    {
                        UIHelper.RunInUIThread(() => _canvasModel.AddStroke(stroke));
                    }
                    break;
                case CommandType.LargePageTo:
                case CommandType.LargeKeynoteInfo:
                    // Another page: its strokes come with the next stroke info.
                    UIHelper.RunInUIThread(() => _canvasModel.ClearAll());
                    break;
            }
        }
    }
}
