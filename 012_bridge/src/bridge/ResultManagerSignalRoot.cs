/*
 * Holds the native signal table that result-manager signal handlers are looked up in and connect
 * to. It is created at type initialization and released by two PrtRoot calls on domain unload;
 * after that, Get returns null.
 */
using System;

namespace bridge {
#pragma warning disable 1591
internal class ResultManagerSignalRoot
{
  private static unsafe global::bridge.ResultManagerSignalTable* s_instance = PrtRoot.ResultManagerSignalRoot___Create();

  static unsafe ResultManagerSignalRoot()
  {
    System.AppDomain.CurrentDomain.DomainUnload += new System.EventHandler(StaticClass_Dtor);
  }

  static unsafe void StaticClass_Dtor(object sender, EventArgs e)
  {
    global::bridge.ResultManagerSignalTable* ptr = s_instance;
    if( ptr != null )
    {
      PrtRoot.ResultManagerSignalRoot__Delete(ptr);
      PrtRoot.ResultManagerSignalRoot___Delete(ptr);
    }
    s_instance = null;
  }

  static public unsafe global::bridge.ResultManagerSignalTable* Get()
  {
    return s_instance;
  }

} // ResultManagerSignalRoot
#pragma warning restore 1591
} // namespace bridge
