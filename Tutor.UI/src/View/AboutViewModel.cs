/*
 * View model behind the about window: it holds the update flag, the update button text and the
 * version string. Each setter raises change notification through MvvmLight's Set, so bound
 * controls refresh. The version is read once, at construction, from VersionHelper.
 */
using System;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Util;

namespace Tutor.UI.View
{
    internal class AboutViewModel : ViewModelBase
    {
        private bool _updateAvailable;
        private string _updateButtonContent;
        private string _version;

        public bool UpdateAvailable
        {
            get { return this._updateAvailable; }
            set { this.Set(() => this.UpdateAvailable, ref _updateAvailable, value); }
        }

        public string UpdateButtonContent
        {
            get { return this._updateButtonContent; }
            set { this.Set(() => this.UpdateButtonContent, ref _updateButtonContent, value); }
        }

        public string Version
        {
            get { return _version; }
            set { this.Set(() => this.Version, ref _version, value); }
        }


        public AboutViewModel()
        {
            var current = VersionHelper.GetExecutionVersion();

            this.Version = current;
        }
    }
}
