/*
 * A large target that counts hits down from MaxBlood, one per player bullet or BeHurt call
 * whatever the damage. While hits remain, every Htlt child found in Awake twinkles. At zero the
 * object hides itself and shows both its explosion object and the player controller's bigBaoZha;
 * SetBaoZhaLightFalse hides both 10 seconds later.
 */
using UnityEngine;

/// <summary>
/// 航母
/// </summary>
public class DemoHangMu : BeAttackedGameObject
{
    private Transform baozhaPoint1;
    private Transform baozhaPoint2;
    private Transform baozhaPoint3;
    public GameObject hangmuBaozha;
    public int MaxBlood = 200;
    public Htlt[] array;
    void Awake()
    {
        array = GetComponentsInChildren<Htlt>();
        // The explosion object is found by name across the scene and kept hidden until the hit
        // count runs out.
        hangmuBaozha = GameObject.Find("mjbp_01_TX");
        if(hangmuBaozha)
        {
            hangmuBaozha.SetActive(false);
        }

    }

    // Use this for initialization
    void Start()
    {
        baozhaPoint1 = SFs.FindInChildren<Transform>(transform, "point_01");
        baozhaPoint2 = SFs.FindInChildren<Transform>(transform, "point_02");
        baozhaPoint3 = SFs.FindInChildren<Transform>(transform, "point_03");
    }

    public void OnTriggerEnter(Collider other)
    {
        DemoPlayerBullet bullet = other.GetComponent<DemoPlayerBullet>();
        if(bullet == null)
        {
            bullet = other.GetComponentInParent<DemoPlayerBullet>();
        }
        if(bullet != null)
        {
            BeHurt();
			DemoCachePool.instance.CacheObj(bullet.gameObject);
        }

    }

    public void OnTriggerExit(Collider other)
    {
    }

    void SetBaoZhaLightFalse()
    {
        if(hangmuBaozha)
        {
            hangmuBaozha.SetActive(false);
        }
        DemoPlayerController.instance.bigBaoZha.SetActive(false);
    }

    public override void BeHurt(int hurt)
    {
        base.BeHurt(hurt);
        // The damage value goes only to the base class; here it counts as a single hit.
        BeHurt();
    }

    public void BeHurt()
    {
 
        // Decrements before comparing: with MaxBlood 200 the 200th hit brings it to 0 and starts
        // the explosion.
        if((MaxBlood -= 1) <= 0)
        {

            gameObject.SetActive(false);
            if(hangmuBaozha)
            {
                hangmuBaozha.SetActive(true);
            }
            DemoPlayerController.instance.bigBaoZha.SetActive(true);
            Invoke("SetBaoZhaLightFalse", 10f);
        }
        else
        {
            for(var i = 0; i < array.Length; i++)
            {
                array[i].Twinkle();
            }
        }
    }
}
