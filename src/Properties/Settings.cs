using System.Configuration;

namespace Teddy.Properties
{
    /// <summary>
    /// User settings: the calibration factors a new measurement starts with, and the chosen unit
    /// (dBuV when true, pC when false).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double CalibrationFaktorCharge
        {
            get { return (double)this["CalibrationFaktorCharge"]; }
            set { this["CalibrationFaktorCharge"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double CalibrationFaktorVoltage
        {
            get { return (double)this["CalibrationFaktorVoltage"]; }
            set { this["CalibrationFaktorVoltage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool dBuV_Unites
        {
            get { return (bool)this["dBuV_Unites"]; }
            set { this["dBuV_Unites"] = value; }
        }
    }
}
