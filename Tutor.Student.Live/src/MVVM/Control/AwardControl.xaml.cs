/*
 * Shows queued GiveRewardProto rewards in three cells, Top, Mid and Bottom, fed from AwardList. A
 * System.Timers.Timer ticks every 200 ms and marshals to the UI thread. On each tick, every cell
 * whose IsAnimating flag is false takes the head of the list, in top, middle, bottom order, and
 * that item is removed. The timer starts on Loaded, stops on Unloaded and is released by Dispose.
 * StopAllAnimation halts all three cells and drops every pending reward.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    using Tutor.Foundation.Proto.SmallProto;
    using Tutor.Foundation.Util;
    using Tutor.Logic.ViewModel;


    /// <summary>
    /// Interaction logic for AwardControl.xaml
    /// </summary>
    public sealed partial class AwardControl : UserControl, IDisposable
    {
        /// <summary>
        /// Each PropertyMetadata default is one GiveRewardProto instance shared by every
        /// AwardControl until a value is set.
        /// </summary>
        private static readonly DependencyProperty ProtoForTopCellProperty = DependencyProperty.Register(nameof(ProtoForTopCell), 
            typeof(GiveRewardProto), 
            typeof(AwardControl),new PropertyMetadata(new GiveRewardProto()));
        private static readonly DependencyProperty ProtoForMidCellProperty = DependencyProperty.Register(nameof(ProtoForMidCell), 
            typeof(GiveRewardProto), 
            typeof(AwardControl), new PropertyMetadata(new GiveRewardProto()));
        private static readonly DependencyProperty ProtoForBottomCellProperty = DependencyProperty.Register(nameof(ProtoForBottomCell), 
            typeof(GiveRewardProto), 
            typeof(AwardControl), new PropertyMetadata(new GiveRewardProto()));

        /// <summary>
        /// Used as a first-in, first-out queue read from index 0. An item is removed as soon as it
        /// is assigned, so it goes to exactly one cell.
        /// </summary>
        public List<GiveRewardProto> AwardList { get; set; } = new List<GiveRewardProto>();

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, which is why UpdateProto wraps its work in
        /// UIHelper.RunInUIThread.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();

        public AwardControl()
        {
            this.InitializeComponent();
            // In the designer no Elapsed handler is attached, so starting the timer on Loaded has
            // no visible effect.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            _timer.Elapsed += UpdateProto;
            _timer.Interval = 200;
        }

        /// <summary>
        /// Each tick assigns at most three items. For example, with AwardList holding A, B, C and D
        /// and only Mid animating, Top gets A, Mid is skipped and Bottom gets B, while C and D wait
        /// for the next tick.
        /// </summary>
        private void UpdateProto(object sender, System.Timers.ElapsedEventArgs e)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                if (!TopCellIsAnimating && AwardList.Count > 0)
                {
                    this.ProtoForTopCell = this.AwardList[0];
                    this.AwardList.RemoveAt(0);
                }
                if (!MidCellIsAnimating && AwardList.Count > 0)
                {
                    this.ProtoForMidCell = this.AwardList[0];
                    this.AwardList.RemoveAt(0);
                }
                if (!BottomCellIsAnimating && AwardList.Count > 0)
                {
                    this.ProtoForBottomCell = this.AwardList[0];
                    this.AwardList.RemoveAt(0);
                }
            });
        }

        /// <summary>
        /// Clearing AwardList means later ticks assign nothing until new rewards are added. The
        /// three IsAnimating flags are not reset here.
        /// </summary>
        public void StopAllAnimation()
        {
            this.Top.StopAnimation();
            this.Mid.StopAnimation();
            this.Bottom.StopAnimation();
            AwardList.Clear();
        }

        /// <summary>
        /// These are set from outside this file; while a flag is true, UpdateProto skips that cell.
        /// </summary>
        public bool TopCellIsAnimating { get; set; }
        public bool MidCellIsAnimating { get; set; }
        public bool BottomCellIsAnimating { get; set; }

        public GiveRewardProto ProtoForTopCell
        {
            get { return (GiveRewardProto)GetValue(ProtoForTopCellProperty); }
            set { SetValue(ProtoForTopCellProperty, value); }
        }
        public GiveRewardProto ProtoForMidCell
        {
            get { return (GiveRewardProto)GetValue(ProtoForMidCellProperty); }
            set { SetValue(ProtoForMidCellProperty, value); }
        }
        public GiveRewardProto ProtoForBottomCell
        {
            get { return (GiveRewardProto)GetValue(ProtoForBottomCellProperty); }
            set { SetValue(ProtoForBottomCellProperty, value); }
        }

        private void AwardControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            _timer.Start();
        }

        /// <summary>
        /// Call this only once the control will not be loaded or unloaded again, because both
        /// handlers use _timer and it is null afterwards.
        /// </summary>
        public void Dispose()
        {
            _timer.Dispose();
            _timer = null;
        }

        /// <summary>
        /// Stop, rather than Dispose, leaves the timer able to restart if the control is loaded
        /// again.
        /// </summary>
        private void AwardControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
        }
    }
}
