/*
 * Marks this object's position with a light icon in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawPoint : MonoBehaviour {
    void Start()
    {
        
    }
	void OnDrawGizmos () {
        Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");
	}
}
