/*
 * Reads the InterStorage entry stored under a receipt as TResult, discarding the success flag Get
 * reports.
 */
#region

using Tutor.Foundation.Util;

#endregion

namespace Tutor.Logic.ViewModel
{
    public static class ViewModelHelper
    {
        public static TResult GetResult<TResult>(long receipt)
        {
            bool ok = false;
            return InterStorage.Get<TResult>(receipt, ref ok);
        }
    }
}
