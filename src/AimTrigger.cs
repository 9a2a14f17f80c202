/*
 * Keeps every NPC whose collider enters this trigger in one static list shared by all instances,
 * and exposes one of them as the current target in the static enemy field. When that target leaves
 * or is removed, the earliest remaining entry takes its place.
 */
using UnityEngine;
using System.Collections.Generic;

public class AimTrigger : MonoBehaviour {

    public static NPC enemy;

    static List<NPC> lEnemies = new List<NPC>();

    public void OnTriggerEnter(Collider other)
    {
        NPC npc = other.GetComponentInParent<NPC>();
        // Child colliders resolve to their parent NPC, so the Contains check stops one NPC from
        // being listed twice.
        if (npc == null||lEnemies.Contains(npc))
        {
            return;
        }

        lEnemies.Add(npc);
        if (enemy == null)
        {
            enemy = npc;
        }
    }

    public static void RemoveEnemy(NPC npc) {
        lEnemies.Remove(npc);

        if (enemy == npc)
        {
            enemy = null;
        }
        // Example: the list holds A and B, with A as target. Removing A clears enemy, so B is
        // promoted.
        if (enemy == null && lEnemies.Count > 0)
        {
            enemy = lEnemies[0];
        }
    }

    public void OnTriggerExit(Collider other)
    {
        NPC npc = other.GetComponentInParent<NPC>();
        if (npc == null || !lEnemies.Contains(npc))
        {
            return;
        }
        RemoveEnemy(npc);
    }
}
