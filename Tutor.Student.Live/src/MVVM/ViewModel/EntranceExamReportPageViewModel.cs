/*
 * Turns one entrance exam report into display state: a level description, a level label, the rule
 * text, and chart data. The constructor stores the report and creates the two collections, then
 * calls SetupData. SetupData fills the text properties from the report's grade level. It fills
 * Axes with keypoint names and Lines with a single ChartLine whose points are the keypoint scores.
 * Both lists follow the order of Keypoints, so the score at index i belongs to the axis name at
 * index i.
 */
using System.Collections.Generic;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.ViewModel
{
    public class EntranceExamReportPageViewModel : ViewModelBase
    {
        /// <summary>
        /// This prefix is used when the report has a level, and the next one when it has none.
        /// SetupData joins the prefix, grade name and subject name with no separator.
        /// </summary>
        private const string SuitApplyPrefix = "适合报名";
        private const string UnSuitApplyPrefix = "暂不适合报名";
        private EntranceExamReportVo _report;
        private string _levelDesc;
        private string _levelRuleDesc;
        private string _level;

        /// <summary>
        /// This design-time constructor is obsolete as an error, so ordinary code cannot compile a
        /// call to it. It reads the report from the service and chains to the main constructor.
        /// </summary>
        [PreferredConstructor]
        [System.Obsolete("design only", true)]
        public EntranceExamReportPageViewModel(IEntranceExamReportService report) : this(report.EntranceExamReport)
        {
        }

        /// <summary>
        /// This color is parsed once per instance and is used for both the line and the fill of the
        /// chart line.
        /// </summary>
        private Color _lineColor = (Color)ColorConverter.ConvertFromString("#4dffdf7f");

        /// <summary>
        /// SetupData dereferences Report.GradeLevel, its Grade and Subject, so a null report or any
        /// null link in that chain throws here.
        /// </summary>
        public EntranceExamReportPageViewModel(EntranceExamReportVo report)
        {
            // Report and both collections must exist before SetupData runs, because it reads the
            // report and clears the collections.
            Report = report;
            Axes = new System.Collections.ObjectModel.ObservableCollection<string>();
            Lines = new System.Collections.ObjectModel.ObservableCollection<ChartLine>();
            SetupData();
        }

        private void SetupData()
        {
            // A null Level selects the other prefix and the fixed class label. Otherwise the
            // level's own name is the label.
            if (Report.GradeLevel.Level == null)
            {
                LevelDesc = UnSuitApplyPrefix + Report.GradeLevel.Grade.Name + Report.GradeLevel.Subject.Name;
                Level = "系统班";
            }
            else
            {
                LevelDesc = SuitApplyPrefix + Report.GradeLevel.Grade.Name + Report.GradeLevel.Subject.Name;
                Level = Report.GradeLevel.Level.Name;
            }
            LevelRuleDesc = Report.LevelRuleDesc;
            // The lists are cleared first, so running SetupData again rebuilds the chart instead
            // of appending to it.
            Axes.Clear();
            Lines.Clear();
            // When Keypoints is null, Axes and Lines stay empty. An empty but non-null list gives
            // no axes, yet still adds one line with no points.
            if (Report.Keypoints != null)
            {
                foreach (var keypoint in Report.Keypoints)
                {
                    Axes.Add(keypoint.Name);
                }
                Lines.Add(new ChartLine()
                {
                    LineColor = _lineColor,
                    FillColor = _lineColor,
                    LineThickness = 1,
                    PointDataSource = GeneratePointDataSet(Report)
                });
            }
        }

        public EntranceExamReportVo Report
        {
            get { return _report; }
            set { Set(() => Report, ref _report, value); }
        }

        public string LevelDesc
        {
            get { return _levelDesc; }
            set { Set(() => LevelDesc, ref _levelDesc, value); }
        }

        public string LevelRuleDesc
        {
            get { return _levelRuleDesc; }
            set { Set(() => LevelRuleDesc, ref _levelRuleDesc, value); }
        }

        public string Level
        {
            get { return _level; }
            set { Set(() => Level, ref _level, value); }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> Axes { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<ChartLine> Lines { get; set; }

        /// <summary>
        /// 生成图表的数据集合
        /// </summary>
        public System.Collections.Generic.List<double> GeneratePointDataSet(EntranceExamReportVo report)
        {
            // The capacity is set to the keypoint count. Keypoints must be non-null here, which
            // SetupData checks before it calls this method.
            var pointDataSource = new List<double>(report.Keypoints.Count);
            foreach (EntranceExamKeypointReportVo keypoint in report.Keypoints)
            {
                pointDataSource.Add(keypoint.Score);
            }
            return pointDataSource;
        }
    }
}
