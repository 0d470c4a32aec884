// Namespaces the first-commit date and interval files import that hold no type of their own here.
namespace Devart.SytaTor.DataGeneration.GeneralGenerator
{
}

namespace Devart.SytaTor.Oracle.Data
{
}
