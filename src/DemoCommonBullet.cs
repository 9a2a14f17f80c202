/*
 * Enemy bullet that, after StartAttack, faces lookatPos, adds direction to its position every
 * frame, and returns itself to DemoCachePool once leftCycle seconds pass. While it overlaps a
 * collider carrying SelfAttackedTrigger, it calls Hurt every freshTime seconds to report hurt to
 * DemoPlayerController. OnEnable resets the timer, and OnDisable clears the frame actions and the
 * repeating Hurt. A reused bullet therefore needs StartAttack again before it moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    public class DemoCommonBullet : DemoBullet
    {
        public Action moveAction;
        public Vector3 direction;
        public float freshTime;
        public int hurt;
        public List<Action> updateActionList = new List<Action>();
        private float time = 0;
        public Vector3 lookatPos = Vector3.zero;
        public float leftCycle = 4;


        void Awake()
        {

        }

		void Start ()
		{

		}

        private void OnEnable()
        {
            time = 0;
        }

        public void StartAttack()
        {
            if (lookatPos == Vector3.zero)
            {
                Debug.LogError("lookatPos = Vector3.zero");
            }
            this.transform.LookAt(lookatPos);
            moveAction = () =>
            {
                transform.position += direction;
            };
            // Adding the action here is what makes the bullet move; Update only runs what is in
            // this list.
            updateActionList.Add(moveAction);
        }

        private void OnDisable()
        {
            updateActionList.Clear();
            moveAction = null;
            CancelInvoke("Hurt");
        }


        void Update()
        {
            if (updateActionList != null && updateActionList.Count > 0)
            {
                updateActionList.ForEach(item => {
                    item();
                });
            }
            time += Time.deltaTime;
            // time counts seconds since the last enable; at leftCycle (4 by default) the bullet is
            // pooled.
            if (time >= leftCycle)
            {
                CacheObj();
            }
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
           var item = other.GetComponent<SelfAttackedTrigger>();
            if (item != null)
            {
                // With a delay of 0 the first Hurt is immediate, and it then repeats every
                // freshTime seconds until exit or disable.
                InvokeRepeating("Hurt", 0, freshTime);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<SelfAttackedTrigger>() != null)
                CancelInvoke("Hurt");
        }

        public override void Hurt()
        {
            base.Hurt();
            DemoPlayerController.instance.ShowHurt(hurt);
        }
    }
