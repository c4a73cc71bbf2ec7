// Stand-in for the outside namespaces AI and KidO, which PuzzleControl imports but uses nothing from.
namespace AI
{
    // A namespace exists only with a type in it, so that `using AI;` compiles.
    internal static class NamespacePlaceholder { }
}

namespace KidO
{
    // A namespace exists only with a type in it, so that `using KidO;` compiles.
    internal static class NamespacePlaceholder { }
}
