using UnityEngine;

public class EnemyExplisonTrigger : MonoBehaviour
{
    public int enemyCount;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {

	}
}
