/*
 * Carries the state behind a web view control: a network-error flag and a vertical alignment for
 * each of three layers (loading indicator, network-error panel and browser). MvvmLight's
 * ViewModelBase.Set stores the value and raises PropertyChanged only when it differs from the
 * current one. Assigning the same value again therefore triggers no binding update.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class WebViewViewModel : ViewModelBase
    {
        private bool _isNetworkError;
        /// <summary>
        /// Until assigned, each alignment field holds the enum default, VerticalAlignment.Top, and
        /// IsNetworkError starts as false.
        /// </summary>
        private VerticalAlignment _loadingVerticalAlignment;
        private VerticalAlignment _networkVerticalAlignment;
        private VerticalAlignment _browserVerticalAlignment;

        public bool IsNetworkError
        {
            get { return _isNetworkError; }
            set { Set(() => this.IsNetworkError, ref _isNetworkError, value); }
        }

        public VerticalAlignment LoadingVerticalAlignment
        {
            get { return _loadingVerticalAlignment; }
            set { Set(() => this.LoadingVerticalAlignment, ref _loadingVerticalAlignment, value); }
        }

        public VerticalAlignment NetworkVerticalAlignment
        {
            get { return _networkVerticalAlignment; }
            set { Set(() => this.NetworkVerticalAlignment, ref _networkVerticalAlignment, value); }
        }

        public VerticalAlignment BrowserVerticalAlignment
        {
            get { return _browserVerticalAlignment; }
            set { Set(() => this.BrowserVerticalAlignment, ref _browserVerticalAlignment, value); }
        }
    }
}
