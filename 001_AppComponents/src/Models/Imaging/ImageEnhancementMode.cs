/*
 * Single member Off, which is zero and so also the default.
 */
namespace AppComponents.Models.Imaging
{
    public enum ImageEnhancementMode
    {
        Off
    }
}
