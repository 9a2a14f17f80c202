/*
 * Enemy bullet that stays idle until StartAttack. It then faces lookatPos, adds direction to its
 * position every frame and returns to the cache pool after leftCycle seconds. Touching a
 * SelfAttackedTrigger shows the player's hurt effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaoDanControllerEnemy : MonoBehaviour
{
    public List<Action> updateActionList = new List<Action>();
    public Action moveAction;
    public Vector3 direction;
    public Vector3 lookatPos = Vector3.zero;
    public float leftCycle = 1f;
    public string objectName = string.Empty;
    private void Awake()
    {

    }
    private void Start()
    {
    }
    private void OnEnable()
    {
      
    }
    /// <summary>
    /// lookatPos and direction must be set before this call; a zero lookatPos only logs an error,
    /// and the bullet still starts.
    /// </summary>
    public void StartAttack()
    {
        Invoke("CacheObj", leftCycle);
        if (lookatPos == Vector3.zero)
        {
            Debug.LogError("lookatPos = Vector3.zero");
        }
        transform.LookAt(lookatPos);
        // direction is applied whole each frame, so its length is the distance moved per frame.
        moveAction = () => { transform.position += direction; };
        updateActionList.Add(moveAction);
    }
    private void OnDisable()
    {
        updateActionList.Clear();
        moveAction = null;
    }
    void Update()
    {
        if (updateActionList != null && updateActionList.Count > 0)
        {
            updateActionList.ForEach(item => {
                item();
            });
        }
    }
    private void OnDestroy()
    {
        updateActionList.Clear();
        moveAction = null;
    }
    private void CacheObj()
    {
        CachePoolController.instance.CacheObj(gameObject);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<SelfAttackedTrigger>() != null)
        {
            PlayerController.instance.ShowHurt();
        }
    }
}
