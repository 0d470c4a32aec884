// Namespaces the start-page files import without using a type of them.
namespace DZPyo6zfrWX3EciqoI
{
}
