/*
 * The single member names the advanced measurement component.
 */
namespace AppComponents.Configuration
{
    public enum Components
    {
        AdvancedMeasurement,
    }
}
