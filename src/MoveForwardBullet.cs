/*
 * Enemy bullet that flies along its forward axis at speed units per second and returns itself to
 * DemoCachePool after leftCycle seconds (2 by default). While it overlaps a SelfAttackedTrigger,
 * it calls Hurt at once and then every freshTime seconds, reporting hurt to DemoPlayerController.
 * Leaving the trigger or disabling stops the repeat.
 */
using UnityEngine;

    public class MoveForwardBullet : DemoBullet
    {
        public float speed = 50;
        public float freshTime;
        public int hurt;
        private float time = 0;
        public float leftCycle = 2;

        private void OnEnable()
        {
            // Resetting on enable gives a pooled bullet its full lifetime again.
            time = 0;
        }

        private void OnDisable()
        {
            CancelInvoke("Hurt");
        }


		void Start ()
		{

		}

        void Update()
        {
            time += Time.deltaTime;
            transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
            if (time >= leftCycle)
            {
                CacheObj();
            }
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
