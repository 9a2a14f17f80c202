using UnityEngine;

    public class MoveForwardBullet : DemoBullet
    {
        public float speed;
        public float freshTime;
        public int hurt;
        private float time = 0;
        public float leftCycle = 2;

        private void OnEnable()
        {
            time = 0;
        }

        private void OnDisable()
        {
        }


		void Start ()
		{

		}

        void Update()
        {
            time += Time.deltaTime;
            transform.Translate(transform.forward * Time.deltaTime * 50, Space.World);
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

        void OnTriggerExit()
        {
            CancelInvoke("Hurt");
        }

        public override void Hurt()
        {
            base.Hurt();
            DemoPlayerController.instance.ShowHurt(hurt);
        }

    }
