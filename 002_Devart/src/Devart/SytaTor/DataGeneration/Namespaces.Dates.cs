// A namespace the interval and weighted-list options import that holds no type of its own here.
namespace Devart.SytaTor.Oracle.Data
{
}
