using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// <summary>
/// Flashes a hit model briefly. On its main path, Twinkle swaps the first child MeshRenderer's
/// materials for toon copies, built once from the originals' "_Diffuse" textures, and Rego123 puts
/// the originals back 0.1 s later. A restore that falls while the object is inactive is counted and
/// carried out on the next OnEnable. When mAgoColor isn't black, Twinkle instead whites out the rim
/// colour of the first child SkinnedMeshRenderer and restores mAgoColor after 0.5 s.
/// </summary>
public class Htlt : MonoBehaviour
{
	SkinnedMeshRenderer mTwinkleSks;
	SkinnedMeshRenderer TwinkleSks {
		get {
			if (mTwinkleSks == null)
			{				
				mTwinkleSks = gameObject.GetComponentInChildren<SkinnedMeshRenderer> ();
			}
			return mTwinkleSks;
        }
	}

    Material[] mls;
    private int missedRestoreCount;

	float index;
	Color mAgoColor = Color.black;
	List<Material> originalMaterials = new List<Material>();
    List<Material> toonMaterials = new List<Material>();
	// Use this for initialization
	void Start ()
	{ 
	}
	void OnDestroy(){
		CancelInvoke ();
	}
	bool isAdd = true;
	public void Twinkle(){
		if (mAgoColor != Color.black) {
			Material m = TwinkleSks.material;           
			m.SetColor ("_RimColor", Color.white);
			index = 0;
			CancelInvoke ("RegoChangeColor");
			Invoke ("RegoChangeColor", 0.5f);
		} else {
            // Built only on the first flash; later flashes reuse both lists.
            if (originalMaterials.Count == 0)
            {
                MeshRenderer mrl = gameObject.GetComponentInChildren<MeshRenderer>();
                if (null == mrl)
                {
                    return;
                }
                mls = mrl.materials;
                for (int i = 0; i < mls.Length; i++)
                {
                    originalMaterials.Add(mls[i]);
					Material m =Instantiate(Resources.Load("Materials/ToonMaterial")) as Material;
					m.mainTexture = mls[i].GetTexture("_Diffuse");
                    toonMaterials.Add(m);
                }
            }

            
            MeshRenderer mr = gameObject.GetComponentInChildren<MeshRenderer>();
            mr.materials = toonMaterials.ToArray();
            // Cancelling first means rapid hits push the restore back instead of queuing several.
            CancelInvoke("Rego123");
            Invoke("Rego123", 0.1f);
		}

	}
	public void Rego123()
	{
        if (gameObject.activeSelf==true)
        {
            MeshRenderer mr = gameObject.GetComponentInChildren<MeshRenderer>();
            if (null == mr)
            {
                return;
            }
            mr.materials = originalMaterials.ToArray();
        }
        else
        {
            missedRestoreCount++;
        }
    }
    public void BeginTwinkleColor ()
	{
			Material m = TwinkleSks.material;
			// Ping-pongs in steps of 0.8: index climbs 0.8, 1.6 … 8.8, flips once it is above 8,
			// then falls to 0.8, which is below 1, and climbs again.
			m.SetFloat ("_RimPower", isAdd ? index += 0.8f : index -= 0.8f);

			if (index > 8) {
				isAdd = false;
			} else if (index < 1) {
				isAdd = true;
			}
	}
   public void RegoChangeColor()
	{
		Material m = TwinkleSks.material;
		m.SetColor ("_RimColor", mAgoColor);
	}

	public void OnEnable()
	{
		if (missedRestoreCount != 0)
		{
			Rego123();
			missedRestoreCount = 0;
		}
	}
}
