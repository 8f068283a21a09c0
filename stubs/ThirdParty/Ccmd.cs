// Stand-in of the Ccmd SDK: the namespace BackGroundForCamera imports without using it.
namespace Ccmd
{
}
