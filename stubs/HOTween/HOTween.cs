// Stand-in for HOTween: the scripts import its namespace and use nothing from it; a namespace exists only while it holds a type.
namespace Holoville.HOTween {
	internal class Placeholder {}
}
