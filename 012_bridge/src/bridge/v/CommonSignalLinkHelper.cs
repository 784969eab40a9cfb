/*
 * Declares the same pair of error delegate types in two namespaces: one takes a native
 * exception_ptr pointer, and the other takes the managed Exception it is converted to.
 */
using System;

namespace bridge.v
{
internal class CommonSignalLinkHelper
{
  unsafe public delegate void NativeErrorDelegate( global::std.exception_ptr* eptr);
  public delegate void ErrorDelegate(System.Exception exception);
}


} // namespace bridge.v

namespace bridge.u
{

internal class CommonSignalLinkHelper
{
  unsafe public delegate void NativeErrorDelegate( global::std.exception_ptr* eptr);
  public delegate void ErrorDelegate(System.Exception exception);
}


} // namespace bridge.u
