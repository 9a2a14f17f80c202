/*
 * Shows radius radiu as a yellow wire sphere in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawAttackRadiu : MonoBehaviour {

    public float radiu;

    void OnDrawGizmos() { 
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, radiu);
    }
}
