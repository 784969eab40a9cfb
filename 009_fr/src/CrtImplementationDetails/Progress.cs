// Start-up state of the C++/CLI module (standing in 002's start-up classes; also linked into 008).
namespace CrtImplementationDetails
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Completed
    }
}
