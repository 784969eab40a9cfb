// Marks the module of the assembly it is built into (Module1.GetThisModuleHandle); also linked into 008.
namespace CrtImplementationDetails
{
    internal class ThisModule
    {
    }
}
