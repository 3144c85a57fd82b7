// Stand-in for the Game Data Editor plug-in's namespace, which levelButton.cs imports but never uses.
// A namespace in another assembly exists only through a type in it.
namespace GameDataEditor
{
	class NamespaceMarker
	{
	}
}
