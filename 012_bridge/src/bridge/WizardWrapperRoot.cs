/*
 * Keeps the native wrapper table that Wizard's typemap methods use to find or create wrappers. The
 * table is made at type initialization and returned by Get. When the application domain unloads,
 * it is cleaned up, deleted and set to null.
 */
using System;

namespace bridge {
#pragma warning disable 1591
internal class WizardWrapperRoot
{
  private static unsafe global::bridge.types.BridgeSpan* s_instance = PrtRoot.WizardWrapperRoot___Create();

  static unsafe WizardWrapperRoot()
  {
    System.AppDomain.CurrentDomain.DomainUnload += new System.EventHandler(StaticClass_Dtor);
  }

  static unsafe void StaticClass_Dtor(object sender, EventArgs e)
  {
    global::bridge.types.BridgeSpan* ptr = s_instance;
    if( ptr != null )
    {
      PrtRoot.WizardWrapperRoot__Cleanup(ptr, ptr);
      PrtRoot.WizardWrapperRoot___Delete(ptr);
    }
    s_instance = null;
  }

  static public unsafe global::bridge.types.BridgeSpan* Get()
  {
    return s_instance;
  }

} // WizardWrapperRoot
#pragma warning restore 1591
} // namespace bridge
