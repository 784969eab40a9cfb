/*
 * Keeps the native wrapper table used by WizardStep's typemap methods. The table exists from type
 * initialization until domain unload, when the unload handler cleans it up, deletes it and nulls
 * the field, so Get returns null.
 */
using System;

namespace bridge {
#pragma warning disable 1591
internal class WizardStepWrapperRoot
{
  private static unsafe global::bridge.types.BridgeValue* s_instance = PrtRoot.WizardStepWrapperRoot___Create();

  static unsafe WizardStepWrapperRoot()
  {
    System.AppDomain.CurrentDomain.DomainUnload += new System.EventHandler(StaticClass_Dtor);
  }

  static unsafe void StaticClass_Dtor(object sender, EventArgs e)
  {
    global::bridge.types.BridgeValue* ptr = s_instance;
    if( ptr != null )
    {
      PrtRoot.WizardStepWrapperRoot__Cleanup(ptr, ptr);
      PrtRoot.WizardStepWrapperRoot___Delete(ptr);
    }
    s_instance = null;
  }

  static public unsafe global::bridge.types.BridgeValue* Get()
  {
    return s_instance;
  }

} // WizardStepWrapperRoot
#pragma warning restore 1591
} // namespace bridge
