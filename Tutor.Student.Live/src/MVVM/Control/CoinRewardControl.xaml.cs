/*
 * Shows a coin-reward overlay bound to a CoinRewardControlViewModel built from a RewardTipVo. The
 * static Show method adds the overlay to a Grid and removes it after a delay.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Tutor.Foundation.Json;
    using Tutor.Logic.ViewModel;

    /// <summary>
    /// Interaction logic for CoinRewardControl.xaml
    /// </summary>
    public partial class CoinRewardControl : UserControl
    {
        public CoinRewardControl(RewardTipVo vo)
        {
            this.InitializeComponent();
            this.DataContext = new CoinRewardControlViewModel(vo);
        }

        /// <summary>
        /// Runs on the UI thread, so it can be called from any thread; dismiss is in seconds. The
        /// control spans every row and column, so it covers the whole grid. A grid with no
        /// definitions keeps the default span of 1, which is its single cell. Each call removes its
        /// own control, so overlapping calls stack overlays that disappear independently.
        /// </summary>
        public static void Show(RewardTipVo vo, Grid grid, int dismiss = 3)
        {
            UIHelper.RunInUIThread(() =>
                                   {
                                       var control = new CoinRewardControl(vo);

                                       if (grid.RowDefinitions.Count > 0)
                                       {
                                           Grid.SetRowSpan(control, grid.RowDefinitions.Count);
                                       } 
                                       
                                       if (grid.ColumnDefinitions.Count > 0)
                                       {
                                           Grid.SetColumnSpan(control, grid.ColumnDefinitions.Count);
                                       }
                                       
                                       grid.Children.Add(control);

                                       UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(dismiss), () => { grid.Children.Remove(control); });
                                   });
        }
    }
}
