/*
 * Renders a laser beam and applies its damage: every frame it raycasts along the fire point's
 * forward up to MaxBeamLength, stretches the line renderer to the hit or to full length, places
 * the impact and muzzle children, and sends BeHurt to the hit object. Damage to the same object is
 * throttled by hurtRate, while switching to a new object hits immediately.
 */
using UnityEngine;

[RequireComponent(typeof (LineRenderer))]
public class WeaponBeam : MonoBehaviour
{
    public Transform rayImpact;
    public Transform rayMuzzle;
    public float beamScale;

    public LineRenderer lineRenderer;
    private RaycastHit hitPoint;
    private float beamLength;
    public float MaxBeamLength;
    public int hurt;
    public string fireSound;
    public float hurtRate;
    public string impactEffect;
    public string impactSound;
    private bool isHadAttack;
    private float time;
  
    private Ray ray;
    private Transform currentHit;

	void Awake () 
    {
		for(int i=0;i<transform.childCount;i++)
        {
            Transform child = transform.GetChild(i);
            // Children are found by name; if several match, the last one wins.
            if (child.name.Contains("flare"))
            {
                rayImpact = child;
            }
            if (child.name.Contains("muzzle"))
            {
                rayMuzzle = child;
            }
        }
        lineRenderer = GetComponent<LineRenderer>();       
	}

    void OnEnable()
    {
        // Forgetting the previous target means a beam taken from the pool damages its first hit at
        // once.
        currentHit = null;
    }
	
	void Update () 
    {
        Raycast();
        if (isHadAttack)
        {
            // Cooldown: with hurtRate 0.2, a target kept under the beam receives BeHurt about five
            // times a second.
            time += Time.deltaTime;
            if (time >= hurtRate)
            {
                time = 0;
                isHadAttack = false;
                
            }
        }
    }

    void Raycast()
    {
        // Resetting the local rotation keeps the beam aligned with its parent fire point.
        transform.localRotation = Quaternion.identity;
        hitPoint = new RaycastHit();
        ray = new Ray(transform.position, transform.forward);

        if (Physics.Raycast(ray, out hitPoint, MaxBeamLength))
        {
            beamLength = Vector3.Distance(transform.position, hitPoint.point);
            lineRenderer.SetPosition(1, new Vector3(0, 0, beamLength));
            if (rayImpact)
            {
                // The flare sits half a unit short of the hit point, toward the muzzle.
                rayImpact.position = hitPoint.point - transform.forward*0.5f ;               
            }
            BeAttackedGameObject attackedGameObject = hitPoint.transform.GetComponent<BeAttackedGameObject>();
            if(attackedGameObject!=null)
            {
                EnemyPlane enemyPlane = attackedGameObject as EnemyPlane;
                if (currentHit == attackedGameObject.transform)
                {                  
                    if (!isHadAttack)
                    {
                        // The impact sound plays only on an EnemyPlane whose blood exceeds hurt,
                        // so a hit that can finish it stays silent here.
                        if(enemyPlane!=null&&enemyPlane.item.blood>hurt)
                            PlayImpactEffect(rayImpact.position);
                        // SendMessageUpwards calls BeHurt on the hit object and on its parents.
                        currentHit.SendMessageUpwards("BeHurt", hurt);
                        this.isHadAttack = true;
                    }
                }
                else
                {
                    if (enemyPlane != null && enemyPlane.item.blood > hurt)
                        PlayImpactEffect(rayImpact.position);
                    currentHit = attackedGameObject.transform;
                    currentHit.SendMessageUpwards("BeHurt", hurt);
                    this.isHadAttack = true;
                }
                
            }              
        }
        else
        {
            beamLength = MaxBeamLength;
            lineRenderer.SetPosition(1,new Vector3(0,0,beamLength));
            if (rayImpact)
            {
                rayImpact.position = this.transform.position + this.transform.forward * beamLength;               
            }
        }
        if (rayMuzzle)
        {
            rayMuzzle.position = transform.position + transform.forward * 0.1f;
        }
    }
    void PlayImpactEffect(Vector3 pos)
    {
        AudioManager.Instance.PlayAudio("Sounds/" + this.impactSound, pos);
    }
}
