/*
 * The student's saved settings (user scope): the name and password kept for the next sign-in.
 */
using System.Configuration;

namespace Tutor.Student.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get => (string)this[nameof(UserName)];
            set => this[nameof(UserName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserPassword
        {
            get => (string)this[nameof(UserPassword)];
            set => this[nameof(UserPassword)] = value;
        }
    }
}
