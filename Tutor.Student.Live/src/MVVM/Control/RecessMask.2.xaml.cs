/*
 * Exposes the control's DataContext as a LargeRecessSubViewModel, or null if it is unset or
 * another type.
 */
using Tutor.Student.MVVM.SubViewModel;
using System.Windows.Controls;


namespace Tutor.Student.MVVM.Control
{
    public partial class RecessMask : UserControl
    {
        public LargeRecessSubViewModel Context
        {
            get { return DataContext as LargeRecessSubViewModel; }
        }

        public RecessMask()
        {
            InitializeComponent();
        }
    }
}
