using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System;

namespace CrtImplementationDetails
{
	/// <summary>
	/// This class allows a class to register handlers
	/// for domain unloads that will run even if the program
	/// terminates before the domain is unloaded.
	/// </summary>
	class ModuleUninitializer : Stack
	{
		// The lock.
		static readonly object m_Lock;

		// The ModuleUninitializer.
		internal static readonly ModuleUninitializer _ModuleUninitializer;

		[SecurityCritical]
		static ModuleUninitializer()
		{
			m_Lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		// Constructs the ModuleUninitializer and
		// registers to handle the DomainUnload and ProcessExit events.
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler del = new EventHandler(SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += del;
			AppDomain.CurrentDomain.ProcessExit += del;
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (m_Lock)
			{
				foreach (EventHandler handler in this)
				{
					handler(source, arguments);
				}
			}
		}

		// Adds the specified handler to the stack.
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			lock (m_Lock)
			{
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
		}
	}
}
