/*
 * Passes "Config" and nine names, from EnableInfoFabricante to DistanceOutReference, to the
 * SettingsForm base constructor and adds no behaviour of its own.
 */
namespace OtherConfigurations
{
    /// <summary>
    /// The other switches of the GPS screen.
    /// </summary>
    public class ConfigurationMain : SettingsForm
    {
        public ConfigurationMain()
            : base("Config", new string[] { "EnableInfoFabricante", "EnableInfoSaveFile", "PlayStopAutoEnable",
                "SeedSpeedModoManual", "FilterSpeedZeroEnable", "SpeedUmbralMin", "SimulatorContinue",
                "SimulatorAutoRef", "DistanceOutReference" })
        {
        }
    }
}
