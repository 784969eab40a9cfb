/*
 * Raised by ConfigurableServiceHost when a configuration file is missing.
 */
using System;

namespace galsafen.fw.comm
{
	public class ServiceConfigurationException : Exception
	{
		public ServiceConfigurationException(string msg)
			: base(msg)
		{
		}
	}
}
