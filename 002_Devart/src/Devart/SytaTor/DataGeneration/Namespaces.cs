// Namespaces the module's files import that hold no type of their own.
namespace Devart.SytaTor.DataGeneration.DbObjects
{
}

namespace Devart.SytaTor.DataGeneration.Interfaces.Generator
{
}

namespace Devart.SytaTor.DataGeneration.Resources
{
}
