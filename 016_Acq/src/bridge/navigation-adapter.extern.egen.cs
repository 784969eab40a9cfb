/*
 * Four holder classes each keep one process-wide native object. In each one, the static
 * constructor creates the object the first time the type is used and registers a handler for
 * AppDomain unload. That handler destroys the object, frees its memory and clears the pointer. Get
 * returns the current pointer and never creates one.
 */
using System;

namespace bridge
{
	/// <summary> Keeps the native state instance until the application domain unloads </summary>
	internal unsafe class NativeStateHolder
	{
		private static bridge.types.NativeState* s_instance;

		/// <summary>
		/// The runtime runs this once, before the first Get, so creation and the unload
		/// registration happen together.
		/// </summary>
		static NativeStateHolder()
		{
			s_instance = NativeMethods.CreateNativeState();
			AppDomain domain = AppDomain.CurrentDomain;
			EventHandler handler = new EventHandler(StaticClass_Dtor);
			domain.DomainUnload += handler;
		}

		private static void StaticClass_Dtor(object sender, EventArgs e)
		{
			bridge.types.NativeState* instance = s_instance;
			if (instance != null)
			{
				// The same pointer is passed twice, once under each layout type, so the destroy
				// routine receives both views of the object.
				NativeMethods.DestroyNativeState((NativeLayouts.NativeBlock16_30*)instance, (NativeLayouts.NativeBlock16_30View*)instance);
				// The object is torn down before its memory is freed; reversing these two calls
				// would run the destroy routine on freed memory.
				NativeMethods.OperatorDelete((void*)instance, 16ul);
			}
			// Clearing the field makes Get return null after unload and keeps a repeated call from
			// destroying the object twice.
			s_instance = null;
		}

		public static bridge.types.NativeState* Get()
		{
			// Get returns null once the domain has unloaded, so callers at shutdown must handle a
			// null pointer.
			return s_instance;
		}
	}

	/// <summary> Keeps the native resource instance until the application domain unloads </summary>
	internal unsafe class NativeResourceHolder
	{
		private static NativeResource* s_instance;

		static NativeResourceHolder()
		{
			s_instance = NativeMethods.CreateNativeResource();
			AppDomain domain = AppDomain.CurrentDomain;
			EventHandler handler = new EventHandler(StaticClass_Dtor);
			domain.DomainUnload += handler;
		}

		private static void StaticClass_Dtor(object sender, EventArgs e)
		{
			NativeResource* instance = s_instance;
			if (instance != null)
			{
				NativeMethods.DestroyNativeResource(instance);
				// This holder frees a 32-byte block, while the state holders free 16 bytes.
				NativeMethods.OperatorDelete((void*)instance, 32ul);
			}
			s_instance = null;
		}

		public static NativeResource* Get()
		{
			return s_instance;
		}
	}

	/// <summary> Keeps the platform state instance until the application domain unloads </summary>
	internal unsafe class PlatformStateHolder
	{
		private static bridge.types.PlatformState* s_instance;

		static PlatformStateHolder()
		{
			s_instance = NativeMethods.CreatePlatformState();
			AppDomain domain = AppDomain.CurrentDomain;
			EventHandler handler = new EventHandler(StaticClass_Dtor);
			domain.DomainUnload += handler;
		}

		private static void StaticClass_Dtor(object sender, EventArgs e)
		{
			bridge.types.PlatformState* instance = s_instance;
			if (instance != null)
			{
				NativeMethods.DestroyPlatformState((NativeLayouts.NativeBlock16_31*)instance, (NativeLayouts.NativeBlock16_31View*)instance);
				NativeMethods.OperatorDelete((void*)instance, 16ul);
			}
			// As in the other holders, the pointer is cleared even when it was already null.
			s_instance = null;
		}

		public static bridge.types.PlatformState* Get()
		{
			return s_instance;
		}
	}

	/// <summary> Keeps the platform resource instance until the application domain unloads </summary>
	internal unsafe class PlatformResourceHolder
	{
		private static PlatformResource* s_instance;

		static PlatformResourceHolder()
		{
			s_instance = NativeMethods.CreatePlatformResource();
			AppDomain domain = AppDomain.CurrentDomain;
			EventHandler handler = new EventHandler(StaticClass_Dtor);
			domain.DomainUnload += handler;
		}

		private static void StaticClass_Dtor(object sender, EventArgs e)
		{
			PlatformResource* instance = s_instance;
			if (instance != null)
			{
				NativeMethods.DestroyPlatformResource(instance);
				NativeMethods.OperatorDelete((void*)instance, 32ul);
			}
			s_instance = null;
		}

		public static PlatformResource* Get()
		{
			// The value is the pointer stored by the static constructor, or null after unload.
			return s_instance;
		}
	}
}
