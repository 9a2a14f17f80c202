/*
 * Player bullet that, on each enable, faces DemoPlayerController's aimPoint and installs a
 * per-frame move of speed units per second along its forward axis. Once it has travelled
 * attackDis, it hands itself to DemoCachePool. OnDisable and OnDestroy clear the installed action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemoPlayerBullet : MonoBehaviour
{

    public System.Action moveAction;
    public Vector3 direction;
    public float leftCycle;
    public int hurt;
    public float speed;
    public float attackDis;
    public List<Action> updateActionList = new List<Action>();
    public string objectName = string.Empty;

    void Awake()
    {

    }

    void Start()
    {

    }

    private void OnEnable()
    {
        this.transform.LookAt(DemoPlayerController.instance.aimPoint);
        // The closure captures distance, so every enable starts a fresh tally at 0.
        float distance = 0;
        moveAction = () => {
            this.transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
            distance += Time.deltaTime * speed;
            if (distance >= attackDis)
            {
                CacheObj();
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
            // Iterates over a copy so that an action which changes updateActionList, such as
            // pooling that leads to OnDisable clearing it, doesn't disturb the loop.
            new List<Action>(updateActionList).ForEach(item => {
                item();
            });
        }
    }

    void BeHurt()
    {

    }

    private void OnDestroy()
    {
        updateActionList.Clear();
        moveAction = null;
    }




    private void CacheObj()
    {
        DemoCachePool.instance.CacheObj(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {

    }


}
