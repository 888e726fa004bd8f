// Stands in for the namespace EvneRia, which GUIFriendList.cs names in a using directive; nothing
// in it is called, so it holds only a type that makes the namespace exist.
namespace EvneRia {
	internal static class Namespace {
	}
}
