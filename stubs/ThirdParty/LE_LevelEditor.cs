// Stand-in of the Multiplatform Runtime Level Editor (LE_LevelEditor): the namespace FreeLoading imports without using it.
namespace LE_LevelEditor.UI
{
}
