/*
 * What pages ask of the main window: the panel above everything (loading, dialogs) and the main
 * view model.
 */
using System.Windows.Controls;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.Interface
{
    public interface IMainWindow
    {
        Panel GetTopContainer();

        MainViewModel GetMainViewModel();
    }
}
