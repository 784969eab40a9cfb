using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Represents an exception that occurred while
	/// either trying to load a mixed-mode module
	/// or while running its initializers.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		/// <summary>
		/// The start of the nested exception message.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the " +
									 "C++ module to fail to load.\n";

		/// <summary>
		/// Initializes a new instance of the ModuleLoadException.
		/// </summary>
		/// <param name="info">The SerializationInfo.</param>
		/// <param name="context">The StreamingContext.</param>
		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ModuleLoadException
		/// with the specified message and inner exception.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">The inner exception.</param>
		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of ModuleLoadException
		/// with the specified message.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public ModuleLoadException(string message)
			: base(message)
		{
		}
	}
}
