/*
 * Named EFI capabilities: 2D support, 3D support and one-touch EFI.
 */
namespace AppComponents.Configuration
{
    public enum EfiFlags
    {
        Support2D,
        Support3D,
        SupportOneTouchEfi,
    }
}
