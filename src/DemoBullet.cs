/*
 * Base bullet component whose Hurt does nothing; subclasses override it to apply damage.
 */
using UnityEngine;

public class DemoBullet : MonoBehaviour 
{
    public DemoBullet()
    {

    }
    public virtual void Hurt() { }
}
