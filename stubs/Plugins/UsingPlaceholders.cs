// Placeholders for namespaces the game's scripts only name in a using line (the Vive input
// plugin, the Invector character controller, TextMesh Pro, GameEvent): none of their types is
// used, so each namespace holds one empty internal class so that the using line compiles.

namespace HTC.UnityPlugin.Vive
{
    internal static class VivePlaceholder
    {
    }
}

namespace Invector
{
    internal static class InvectorPlaceholder
    {
    }
}

namespace Invector.vCharacterController
{
    internal static class CharacterControllerPlaceholder
    {
    }
}

namespace TMPro
{
    internal static class TextMeshProPlaceholder
    {
    }
}

namespace GameEvent
{
    internal static class GameEventPlaceholder
    {
    }
}
