/*
 * Abstract base that gives models MvvmLight's ObservableObject change-notification helpers.
 */
using GalaSoft.MvvmLight;



namespace Tutor.Logic.Model
{
    public abstract class BaseModel : ObservableObject
    {
        protected BaseModel()
        {
        }
    }
}
