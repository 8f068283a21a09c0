// Stand-in of the DOTween library (DG.Tweening): the namespace, which HttpRequset imports without using it.
namespace DG.Tweening
{
}
