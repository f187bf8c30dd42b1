/*
 * Keeps a student's ink canvas in step with the live session. The StrokeCollected command takes
 * the stroke just drawn out of the bound Strokes collection, scales its points to fractions of the
 * canvas size, and sends it through LiveEngineHelper as a StrokeProto. It also adds the proto to
 * CanvasModel and to the matching page in the data model's PagesCopy. Incoming Stroke messages
 * follow the same add-to-canvas-and-page path. RoomInfo and TutorRoomSnapshot messages clear the
 * canvas and reload the current page's saved strokes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Stroke;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Model;

using PointProto = Tutor.Foundation.Proto.CommonProto.PointProto;
namespace Tutor.Student.MVVM.SubViewModel
{
    public class TutorialCanvasSubViewModel : TutorViewModelBase<TutorialRoomPageModel>,
        IProtoMessageHandler
    {
        #region 字段

        private readonly IUserInfoService _userInfoService;

        /// <summary>
        /// Canvas size is set only by RedrawStrokes. Both values start at zero and are the divisors
        /// for outgoing points.
        /// </summary>
        private double _canvasWidth;
        private double _canvasHeight;

        private StrokeCollection _strokes;
        private DrawingAttributes _studentDrawingAttributes;
        private PointCanvasModel _canvasModel;
        private bool _isHitTestVisible;

        #endregion

        #region 属性

        public StrokeCollection Strokes
        {
            // Created on first read. OnRoomInfo later replaces it with CanvasModel.Strokes, so the
            // view is rebound to the model's collection.
            get { return _strokes ?? (_strokes = new StrokeCollection()); }
            set { Set(() => Strokes, ref _strokes, value); }
        }

        public DrawingAttributes StudentDrawingAttributes
        {
            get
            {
                // Built once on first read with the student pen type and kept for the life of this
                // view model.
                return _studentDrawingAttributes ??
                       (_studentDrawingAttributes = CanvasDrawingUtils.GetDrawingAttributes(PenType.Student, 0,
                           true));
            }
        }

        public PointCanvasModel CanvasModel
        {
            get { return _canvasModel ?? (_canvasModel = new PointCanvasModel()); }
        }

        public bool IsHitTestVisible
        {
            get { return _isHitTestVisible; }
            set { Set(() => IsHitTestVisible, ref _isHitTestVisible, value); }
        }

        #endregion

        #region 命令

        private RelayCommand<object> _strokeCollected;

        public RelayCommand<object> StrokeCollected
        {
            get
            {
                return _strokeCollected ?? (_strokeCollected = new RelayCommand<object>(args =>
                {
                    var model = DataModel;

                    LiveEngineHelper.SendProto<StrokeProto>(engineStorke =>
                    {
                        Stroke stroke;

                        try
                        {
                            // The last stroke in Strokes is taken as the one just collected. On an
                            // empty collection Last throws, and the catch ends the callback before
                            // the proto is filled in.
                            stroke = Strokes.Last();

                            if (stroke == null)
                                return;
                        }
                        catch (Exception)
                        {
                            return;
                        }


                        // The ink stroke is removed from Strokes before the proto version of it is
                        // added to CanvasModel below.
                        Strokes.Remove(stroke);

                        // Points are stored relative to the canvas. For example, X = 300 on a
                        // 600-wide canvas becomes 0.5.
                        var points = stroke.StylusPoints.Select(p => new PointProto()
                        {
                            X = (float) (p.X / _canvasWidth),
                            Y = (float) (p.Y / _canvasHeight)
                        }).ToList();

                        engineStorke.StrokeType = (int)StrokeType.Pen;
                        engineStorke.PenPoint = points;
                        engineStorke.PenType = (int)PenType.Student;
                        engineStorke.UserId = _userInfoService.User.Id;

                        // model was read once, when the command ran, so the page id comes from
                        // that moment's data model.
                        engineStorke.CurrentPageId = model.CurrentPageId;

                        CanvasModel.AddStroke(engineStorke);

                        // If no page has this id, or the page is not a PageProto, the stroke is
                        // still on the canvas but is not recorded on any page.
                        var page = model.PagesCopy?.FirstOrDefault(p => p.Id == engineStorke.CurrentPageId);
                        var pageProto = page as PageProto;
                        if (pageProto == null)
                            return;

                        pageProto.Stroke.Add(engineStorke);
                    });
                }));
            }
        }

        private RelayCommand<SizeChangedEventArgs> _canvasSizeChanged;

        public RelayCommand<SizeChangedEventArgs> CanvasSizeChanged
        {
            get
            {
                return _canvasSizeChanged ?? (_canvasSizeChanged = new RelayCommand<SizeChangedEventArgs>(args =>
                {
                }));
            }
        }

        private RelayCommand<Size> _renderSizeChanged;

        public RelayCommand<Size> RenderSizeChanged
        {
            get
            {
                return _renderSizeChanged ?? (_renderSizeChanged = new RelayCommand<Size>(args =>
                {
                }));
            }
        }

        #endregion

        #region 构造函数
        public TutorialCanvasSubViewModel(IDataModelProvider<TutorialRoomPageModel> vm) : base(vm)

        {
            // Resolved from the default SimpleIoc container. Its User.Id tags every stroke this
            // student sends.
            _userInfoService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IUserInfoService>();
        }

        #endregion

        #region 公共操作

        /// <summary>
        /// Stores the size for later point scaling and asks CanvasModel to redraw its strokes at
        /// that size.
        /// </summary>
        public void RedrawStrokes(double width, double height)
        {
            _canvasWidth = width;
            _canvasHeight = height;
            CanvasModel.RedrawStrokes(_canvasWidth, _canvasHeight);
        }

        #endregion

        #region 引擎消息处理

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            var command = message.CommandType;

            // Any other command type is ignored.
            switch (command)
            {
                case CommandType.RoomInfo:
                case CommandType.TutorRoomSnapshot:
                    OnRoomInfo();
                    break;
                case CommandType.Stroke:
                    // A null proto is passed on, and OnStroke returns without changes.
                    OnStroke((StrokeProto) proto);
                    break;
            }
        }

        /// <summary>
        /// 本页新增笔顺
        /// </summary>
        /// <param name="proto"></param>
        private void OnStroke(StrokeProto proto)
        {
            var model = DataModel;

            if (proto == null)
                return;

            // The stroke is drawn even when no page in PagesCopy matches its page id.
            CanvasModel.AddStroke(proto);

            var page = model.PagesCopy?.FirstOrDefault(p => p.Id == proto.CurrentPageId);
            var pageProto = page as PageProto;
            pageProto?.Stroke.Add(proto);
        }

        private void OnRoomInfo()
        {
            var model = DataModel;
            // Clearing first means strokes from an earlier room state or page are gone before the
            // current page is loaded.
            CanvasModel.ClearAll();
            Strokes = CanvasModel.Strokes;

            // Without keynote info the canvas stays empty.
            if (model.RoomInfo?.KeynoteInfo == null)
            {
                return;
            }

            var page = model.PagesCopy?.FirstOrDefault(p => p.Id == model.CurrentPageId);
            var pageProto = page as PageProto;
            if (pageProto == null)
            {
                return;
            }

            // The page's strokes are copied into a new list, so CanvasModel receives a list
            // separate from the page's own Stroke collection.
            var strokes = new List<IStrokeProto>();
            strokes.AddRange(pageProto.Stroke);
            CanvasModel.AddStrokes(strokes);
        }

        #endregion
    }
}
