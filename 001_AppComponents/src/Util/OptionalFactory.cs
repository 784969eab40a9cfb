using System;

namespace AppComponents.Util
{
    /// <summary>
    /// A factory class that creates wrapper around a value of an object. Used to keep track of optional interface implementations.
    /// This code was necessary to make the AppComponents compilable with a too old version of SimpleInjector without support for optional dependencies.
    /// </summary>
    public static class OptionalFactory
    {
        // --- Responsibilities ---
        // 1. Create a detectable wrapper around a value of an object. 
        // 2. Create an Optional<T> object at runtime.

        /// <summary>A wrapper class with the sole purpose of being detectable.</summary>
        /// <typeparam name="T">The type of a value to be stored in the wrapper object.</typeparam>
        private class Optional<T> : IOptional<T>
        {
            public Optional(T? value)
            {
                Value = value;
            }

            public bool HasValue => Value != null;

            public T? Value { get; }
        }

        /// <summary>Factory method to create an optional value in a wrapper class.</summary>
        /// <typeparam name="T">The type of the value to be stored.</typeparam>
        /// <param name="value">A value to be stored in the wrapper object.</param>
        /// <returns>An object of type <see cref="Optional{T}" /> through its interface <see cref="IOptional{T}" />.</returns>
        public static IOptional<T> CreateOptional<T>(T? value)
        {
            return new Optional<T>(value);
        }

        /// <summary>Creates an optional value in a wrapper class.</summary>
        /// <param name="valueType">The type of the value to be stored.</param>
        /// <param name="value">A value to be stored in the wrapper object.</param>
        /// <returns>A tuple containing a concrete <see cref="Optional{T}" /> type and an instance object.</returns>
        public static (Type optionalType, object? optionalInstance) CreateOptional(Type valueType, object? value)
        {
            var optionalType = typeof(IOptional<>).MakeGenericType(valueType);
            var optionalInstanceType = typeof(Optional<>).MakeGenericType(valueType);
            var optionalObject = Activator.CreateInstance(optionalInstanceType, value);

            return (optionalType, optionalObject);
        }
    }
}
