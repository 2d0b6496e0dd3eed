/*
 * Names the two analogue sensor inputs: radiation and panel temperature.
 */
namespace Business.Enums
{
    public enum AnalogueSensor
    {
        Radiation,
        PanelTemperature
    }
}
