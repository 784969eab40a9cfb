/*
 * Immutable width and height pair in doubles; being a readonly struct, both values are fixed by
 * the constructor.
 */
namespace AppComponents.Models.Camera
{
    public readonly struct SubarrayMaxFrameSize
    {
        public SubarrayMaxFrameSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
