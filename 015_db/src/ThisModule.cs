/// <summary>Marks this assembly's module (Module1.GetThisModuleHandle).</summary>
internal class ThisModule
{
}
