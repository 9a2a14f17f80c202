// Replacement for the Exploder asset (ExploderObject, FragmentPool): only what the game's scripts call.
using UnityEngine;

namespace Exploder
{
    /// <summary>The exploder component a script can hold; the game calls nothing on it.</summary>
    public class ExploderObject : MonoBehaviour
    {
    }

    /// <summary>
    /// Pool of explosion fragments, kept as its child objects. Instance is the live pool, or null
    /// when there is none.
    /// </summary>
    public class FragmentPool : MonoBehaviour
    {
        public static FragmentPool Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        /// <summary>Hides every fragment.</summary>
        public void DeactivateFragments()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
