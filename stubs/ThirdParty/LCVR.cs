// Stand-in of the LCVR SDK (split-screen VR): the namespace CreatModelPanel imports without using it.
namespace LCVR
{
}
