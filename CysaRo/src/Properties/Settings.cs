using System.Configuration;

namespace CysaRo.Properties
{
    /// <summary>
    /// The launcher's user settings, kept between runs once saved.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Gets or sets the LCID of the chosen language; 0 when none has been chosen.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int DefaultLanguageLCID
        {
            get => (int)this[nameof(DefaultLanguageLCID)];
            set => this[nameof(DefaultLanguageLCID)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("1366")]
        public double WinWidth
        {
            get => (double)this[nameof(WinWidth)];
            set => this[nameof(WinWidth)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("768")]
        public double WinHeight
        {
            get => (double)this[nameof(WinHeight)];
            set => this[nameof(WinHeight)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WinFullScreen
        {
            get => (bool)this[nameof(WinFullScreen)];
            set => this[nameof(WinFullScreen)] = value;
        }
    }
}
