/*
 * Code-behind for the single-question statistics control, which only loads its XAML.
 */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public partial class SingleQuestionStatisticsControl
    {
        public SingleQuestionStatisticsControl()
        {
            InitializeComponent();
        }
    }
}
