/*
 * Keeps the native signal table that wizard signal handlers are looked up in and connect to. It is
 * created at type initialization and released by two PrtRoot delete calls on domain unload; after
 * that, Get yields null.
 */
using System;

namespace bridge {
#pragma warning disable 1591
internal class WizardSignalRoot
{
  private static unsafe global::bridge.WizardSignalTable* s_instance = PrtRoot.WizardSignalRoot___Create();

  static unsafe WizardSignalRoot()
  {
    System.AppDomain.CurrentDomain.DomainUnload += new System.EventHandler(StaticClass_Dtor);
  }

  static unsafe void StaticClass_Dtor(object sender, EventArgs e)
  {
    global::bridge.WizardSignalTable* ptr = s_instance;
    if( ptr != null )
    {
      PrtRoot.WizardSignalRoot__Delete(ptr);
      PrtRoot.WizardSignalRoot___Delete(ptr);
    }
    s_instance = null;
  }

  static public unsafe global::bridge.WizardSignalTable* Get()
  {
    return s_instance;
  }

} // WizardSignalRoot
#pragma warning restore 1591
} // namespace bridge
