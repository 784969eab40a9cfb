namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents the configuration of lamps that are involved in observation.
    /// </summary>
    public class Lamps
    {
        public Lamps(Lamp<ReflectedLamp> reflectedLamp, Lamp<TransmittedLamp> transmittedLamp)
        {
            ReflectedLamp = reflectedLamp;
            TransmittedLamp = transmittedLamp;
        }

        /// <summary>
        /// Gets the reflected lamp.
        /// </summary>
        public ILamp ReflectedLamp { get; }

        /// <summary>
        /// Gets the transmitted lamp.
        /// </summary>
        public ILamp TransmittedLamp { get; }
    }
}
