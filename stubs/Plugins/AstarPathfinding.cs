// Replacement for the A* Pathfinding Project asset (Pathfinding.AstarMath, Pathfinding.Serialization.JsonFx): only what the game's scripts call.
using UnityEngine;

namespace Pathfinding
{
    public static class AstarMath
    {
        /// <summary>Point at t (0..1) on the cubic Bezier curve p0, p1, p2, p3.</summary>
        public static Vector3 CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float u = 1f - t;
            return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
        }
    }
}

namespace Pathfinding.Serialization.JsonFx
{
    /// <summary>Placeholder: the game's scripts only name this namespace in a using line.</summary>
    internal static class JsonFxPlaceholder
    {
    }
}
