/*
 * Provides a lazily created single instance that wraps Resources.Load<T>, with one getter per
 * asset folder that prefixes the given name; GetHitEffect("FX_baozha_01") loads
 * "Effects/Prefabs/FX_baozha_01". Resources.Load returns null when nothing exists at the path, and
 * each getter passes that null on. It also holds a name-to-AudioClip dictionary that ClearClipPool
 * empties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用于管理所有资源的加载
/// 
/// </summary>
public class ResourcesFactory
{
	private static ResourcesFactory mInstance;
	public static ResourcesFactory Instance
	{
		get
		{
			// Created on first access; as a plain class rather than a MonoBehaviour, it is not
			// tied to any scene.
			if (mInstance == null)
			{
				mInstance = new ResourcesFactory();
			}
			return mInstance;
		}
	}
	
	public  T GetResources<T>(string path) where T: Object{
		return Resources.Load<T> (path);
	}
	
	public GameObject GetUIResources(string name)
	{
		return GetResources<GameObject>("UI_Prefabs/"+name);
	}
    /// <summary>
    /// 获取命中效果
    /// </summary>
    /// <param name="beatingFx"></param>
    /// <returns></returns>
    public GameObject GetBeatingFx(string beatingFx)
    {
        return GetResources<GameObject>("LocalEffect/" + beatingFx);
    }
    /// <summary>
    /// 获取爆炸效果
    /// </summary>
    /// <param name="effectName"></param>
    /// <returns></returns>
    public GameObject GetHitEffect(string effectName)
    {
        return GetResources<GameObject>("Effects/Prefabs/" + effectName);
    }
	public GameObject Get3DFx(string fxName)
	{
		return GetResources<GameObject>("3D/" + fxName);
	}
    /// <summary>  
    /// 增加导弹路线特效
    /// </summary>
    /// <param name="fxName"></param>
    /// <returns></returns> 
    public GameObject GetPath(string fxName)
    {
        return GetResources<GameObject>("Path/" + fxName);
    }
    public Texture GetCrossHair(string crossName)
    {
        return GetResources<Texture>("Crosshair/" + crossName);
    }

	private Dictionary<string,AudioClip> aclipPool=new Dictionary<string, AudioClip>();

	public void ClearClipPool()
	{
		aclipPool.Clear ();
	}

}
