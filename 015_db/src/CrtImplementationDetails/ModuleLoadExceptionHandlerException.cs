using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Represents a ModuleLoadException that also causes an unhandled exception on another thread
	/// when the process is terminating.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
		Exception m_NestedException;

		/// <summary>
		/// Initializes a new instance of the ModuleLoadException
		/// </summary>
		/// <param name="info">The SerializationInfo.</param>
		/// <param name="context">The StreamingContext.</param>
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
		}

		/// <summary>
		/// Initializes a new instance of the ModuleLoadException
		/// with the specified message and inner exception.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">The inner exception.</param>
		/// <param name="nestedException">The exception that results from the inner exception being rethrown.</param>
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		/// <summary>
		/// Gets or sets the nested exception.
		/// </summary>
		public Exception NestedException
		{
			get
			{
				return m_NestedException;
			}
			set
			{
				m_NestedException = value;
			}
		}

		/// <summary>
		/// Creates and returns a string representation of the current exception.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string innerText = InnerException != null ?
				InnerException.ToString() : string.Empty;
			string nestedText = NestedException != null ?
				NestedException.ToString() : string.Empty;
			return string.Format(
				formatString,
				GetType(),
				Message ?? string.Empty,
				innerText ?? string.Empty,
				nestedText ?? string.Empty);
		}

		/// <summary>
		/// Sets the SerializationInfo with information about the exception.
		/// </summary>
		/// <param name="info">The SerializationInfo.</param>
		/// <param name="context">The StreamingContext.</param>
		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("NestedException", NestedException, typeof(Exception));
		}
	}
}
