/*
 * Declares the two error callback shapes for signal links: ErrorDelegate takes a managed
 * Exception, and NativeErrorDelegate takes a pointer to a native std::exception_ptr.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using System.Runtime.CompilerServices;
namespace bridge.al
{
    internal class CommonSignalLinkHelper
    {
        /// <summary>
        /// Function type ErrorDelegate
        /// </summary>
        public delegate void ErrorDelegate(System.Exception A_0);

        /// <summary>
        /// Function type NativeErrorDelegate
        /// </summary>
        public unsafe delegate void NativeErrorDelegate(std.exception_ptr* A_0);
    }
}
