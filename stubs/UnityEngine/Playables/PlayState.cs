// Stand-in for the UnityEngine.Playables namespace: the game only names it in a using line, so it
// holds just this enum of playable states.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Playing = 1,
    }
}
