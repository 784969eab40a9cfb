/*
 * Three availability levels for a model: unavailable, read-only or modifiable.
 */
namespace AppComponents.Models
{
    public enum ModelAvailability
    {
        Unavailable,
        Readonly,
        Modifiable
    }
}
