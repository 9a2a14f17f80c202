/*
 * Gives a target a hit counter that shells use up. Each collider entering the trigger that carries
 * a PaoDanController, on itself or on a parent, costs one point, flashes the Htlt children and
 * sends the shell back to CachePoolController. When the count runs out, the object hides itself
 * and shows two effect objects on PlayerController for ten seconds. The StartBaoZha methods spawn
 * explosion effects at the three child points found in Start, reusing pooled copies by name before
 * instantiating new ones.
 */
using UnityEngine;
using Exploder;
public class HangMuAttackedTrigger : MonoBehaviour
{
    private Transform baozhaPoint1;
    private Transform baozhaPoint2;
    private Transform baozhaPoint3;
    public ExploderObject Exploder;
    public int MaxBlood=20;
    
    // Use this for initialization
    void Start()
    {
        // These points stay null if the named children aren't found, and the StartBaoZha methods
        // read their positions.
        baozhaPoint1 = SFs.FindInChildren<Transform>(transform, "point_01");
        baozhaPoint2 = SFs.FindInChildren<Transform>(transform, "point_02");
        baozhaPoint3 = SFs.FindInChildren<Transform>(transform, "point_03");

    }
    public void OnTriggerEnter(Collider other)
    {
        PaoDanController pdc = other.GetComponent<PaoDanController>();
        if (pdc == null)
        {
            pdc = other.GetComponentInParent<PaoDanController>();
        }
        if (pdc != null)
        {            
            // The decrement comes before the test: with MaxBlood 20, hits one to nineteen flash
            // the model and the twentieth hides the object.
            if (--MaxBlood <= 0)
            {
                gameObject.SetActive(false);
                PlayerController.instance.HangMuBaoZhaLight.SetActive(true);
                PlayerController.instance.HangMuFenJieEffect.SetActive(true);
                Invoke("SetBaoZhaLightFalse", 10.0f);
            }
            else
            {
              // Without an include-inactive argument, only active Htlt children are flashed.
              Htlt [] htlts=GetComponentsInChildren<Htlt>();
              for(int i=0;i<htlts.Length;i++)
                    {
                    htlts[i].Twinkle();
                }
          }
            // The shell is pooled on every hit, the final one included.
            CachePoolController.instance.CacheObj(pdc.gameObject);
        }
    }
    public void OnTriggerExit(Collider other)
    { 
    }
    private void DeactivateFragments()
    {
        if (FragmentPool.Instance != null)
            FragmentPool.Instance.DeactivateFragments();
    }
    private void SetBaoZhaLightFalse()
    {
        PlayerController.instance.HangMuBaoZhaLight.SetActive(false);
        PlayerController.instance.HangMuFenJieEffect.SetActive(false);
    }

    void StartBaoZha01()
    {
        // A cached copy is detached from the pool, moved and restarted. Stop before Play(true)
        // restarts the particle systems, children included, from the beginning.
        GameObject BaoZha01 = CachePoolController.instance.GetCacheObjByName("FX_baozha_01_big_02");
        if (BaoZha01 != null)
        {
            BaoZha01.SetActive(true);
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint1.transform.position;
            // The new CachObj returns the effect to the pool after 4 s and removes itself then, so
            // each reuse adds another.
            BaoZha01.AddComponent<CachObj>().time = 4f;
            BaoZha01.GetComponent<ParticleSystem>().Stop();
            BaoZha01.GetComponent<ParticleSystem>().Play(true);
        }
        else
        {
            BaoZha01 = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01_big_02"));
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint1.transform.position;
            // Instantiate adds a clone suffix to the name, so the prefab name is set back for
            // GetCacheObjByName to find this effect once it is cached.
            BaoZha01.name = "FX_baozha_01_big_02";
            BaoZha01.AddComponent<CachObj>().time = 4f;
        }
    }
    void StartBaoZha02()
    {
        GameObject BaoZha01 = CachePoolController.instance.GetCacheObjByName("FX_baozha_01_big_01");
        if (BaoZha01 != null)
        {
            BaoZha01.SetActive(true);
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint2.transform.position;
            BaoZha01.AddComponent<CachObj>().time = 4f;
            BaoZha01.GetComponent<ParticleSystem>().Stop();
            BaoZha01.GetComponent<ParticleSystem>().Play(true);
        }
        else
        {
            BaoZha01 = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01_big_01"));
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint2.transform.position;
            BaoZha01.name = "FX_baozha_01_big_01";
            BaoZha01.AddComponent<CachObj>().time = 4f;
        }
    }
    void StartBaoZha03()
    {
        // Same prefab as StartBaoZha01, placed at the third point.
        GameObject BaoZha01 = CachePoolController.instance.GetCacheObjByName("FX_baozha_01_big_02");
        if (BaoZha01 != null)
        {
            BaoZha01.SetActive(true);
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint3.transform.position;
            BaoZha01.AddComponent<CachObj>().time = 4f;
            BaoZha01.GetComponent<ParticleSystem>().Stop();
            BaoZha01.GetComponent<ParticleSystem>().Play(true);
        }
        else
        {
            BaoZha01 = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01_big_02"));
            BaoZha01.transform.parent = null;
            BaoZha01.transform.position = baozhaPoint3.transform.position;
            BaoZha01.name = "FX_baozha_01_big_02";
            BaoZha01.AddComponent<CachObj>().time = 4f;
        }
    }
}
