/*
 * UserId is a plain CLR property, so XAML cannot bind to it as a target.
 */
using System.Windows.Controls;


namespace Tutor.Student.MVVM.Control
{
    public partial class RewardRankControl : UserControl
    {
        public int UserId { get; set; }

        public RewardRankControl()
        {
            InitializeComponent();
        }
    }
}
