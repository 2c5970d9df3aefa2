// The namespace some scripts import (an old MonoDevelop default); nothing in it is used,
// but `using AssemblyCSharp;` needs a type inside it to compile.
namespace AssemblyCSharp {
	internal class Placeholder {
	}
}
