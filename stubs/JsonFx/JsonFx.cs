// Stand-in for JsonFx (the A* Pathfinding copy): the scripts import its namespace and use nothing from it; a namespace exists only while it holds a type.
namespace Pathfinding.Serialization.JsonFx {
	internal class Placeholder {}
}
