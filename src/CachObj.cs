/*
 * Returns its object to CachePoolController after time seconds, then removes itself so the next
 * reuse adds a fresh timer.
 */
using UnityEngine;


public class CachObj : MonoBehaviour
{

	public float time;
	// Use this for initialization
	void Awake ()
	{
	}
	void Start()
	{
		Invoke("CacheDelay", time);
	}
	private void CacheDelay()
	{
		CachePoolController.instance.CacheObj(transform.gameObject);
		Destroy(this);
	}
}
