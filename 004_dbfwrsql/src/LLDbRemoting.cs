// Named by `using LLDbRemoting;` in seven files of this part; nothing from it is used.
namespace LLDbRemoting
{
}
