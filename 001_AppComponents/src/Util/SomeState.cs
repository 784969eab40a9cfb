using System.Diagnostics;

namespace AppComponents.Util
{
    /// <summary>An immutable structure returned by ViewModels.</summary>
    [DebuggerDisplay("IAmInteger = {" + nameof(IAmInteger) + "}")]
    public readonly struct SomeState
    {
        /// <summary>An integer representation of a state.</summary>
        public int IAmInteger { get; }

        /// <summary>A boolean representation if state.</summary>
        public bool IAmBool { get; }

        /// <summary>Constructor for a new state.</summary>
        /// <param name="integer">The integer to be stored.</param>
        public SomeState(int integer)
        {
            IAmInteger = integer;
            IAmBool = false;
        }
    }
}
