/*
 * Holds the process-wide native wrapper table for result managers. The table is created when the
 * type initializes and handed out by Get to ResultManager's typemap methods. When the application
 * domain unloads, it is cleaned up, deleted and set to null.
 */
using System;

namespace bridge {
#pragma warning disable 1591
internal class ResultManagerWrapperRoot
{
  private static unsafe global::bridge.types.BridgeRecord* s_instance = PrtRoot.ResultManagerWrapperRoot___Create();

  static unsafe ResultManagerWrapperRoot()
  {
    System.AppDomain.CurrentDomain.DomainUnload += new System.EventHandler(StaticClass_Dtor);
  }

  static unsafe void StaticClass_Dtor(object sender, EventArgs e)
  {
    global::bridge.types.BridgeRecord* ptr = s_instance;
    if( ptr != null )
    {
      PrtRoot.ResultManagerWrapperRoot__Cleanup(ptr, ptr);
      PrtRoot.ResultManagerWrapperRoot___Delete(ptr);
    }
    s_instance = null;
  }

  static public unsafe global::bridge.types.BridgeRecord* Get()
  {
    return s_instance;
  }

} // ResultManagerWrapperRoot
#pragma warning restore 1591
} // namespace bridge
