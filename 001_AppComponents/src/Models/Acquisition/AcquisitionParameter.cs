/*
 * Mutable struct holding a value with its minimum and maximum; nothing here keeps Value within
 * that range.
 */
using UnitsNet.Units;

namespace AppComponents.Models.Acquisition
{
    public struct AcquisitionParameter<T>
    {
        public T Minimum;
        public T Maximum;
        public T Value;
    }
}
