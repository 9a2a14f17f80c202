/*
 * Moves a player bullet along its forward axis at 30 units per second. It returns to the cache
 * pool on a hit or after 5 seconds. Each enable aims it at PlayerController.aimPoint and queues a
 * move action that also tests for NPCs and meteorites within 2 units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaoDanController : MonoBehaviour
{
    public List<Action> updateActionList = new List<Action>();
    public Action moveAction;
    public Vector3 direction;
    public float leftCycle = 5f;
    public string objectName = string.Empty;
    private void Awake()
    {
        
    }
    private void Start()
    {
    }
    private void OnEnable()
    {
        leftCycle = 5f;
        Invoke("CacheObj", leftCycle);
        transform.LookAt(PlayerController.instance.aimPoint);
        moveAction = () => {
            transform.Translate(transform.forward * Time.deltaTime * 30, Space.World);

            List<Transform> lst = NPCController.instance.GetAllNpcByRadius(transform, 2);
            lst.AddRange(MeteoriteController.instance.GetAllMeteoriteByRadius(transform, 2));
            if (lst.Count > 0)
            {
                lst.ForEach(item => {
                    // Every object in range is sent BeHurt, then the bullet goes back to the pool
                    // and its actions are cleared.
                    item.SendMessage("BeHurt");
                });
                CachePoolController.instance.CacheObj(gameObject);
                updateActionList.Clear();
            }          
          
        };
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
            // Iterating a copy lets the move action clear updateActionList during the loop without
            // breaking the enumeration.
            new List<Action>(updateActionList).ForEach(item => {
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
}
