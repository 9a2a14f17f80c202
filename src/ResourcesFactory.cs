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
		string fullName = "LocalEffect/" + beatingFx;
        return GetResources<GameObject>(fullName);
    }
    /// <summary>
    /// 获取爆炸效果
    /// </summary>
    /// <param name="effectName"></param>
    /// <returns></returns>
    public GameObject GetHitEffect(string effectName)
    {
        string fullName = "Effects/Prefabs/" + effectName;
        return GetResources<GameObject>(fullName);
    }
	public GameObject Get3DFx(string fxName)
	{
		string fullName = "3D/" + fxName;
		return GetResources<GameObject>(fullName);
	}
    /// <summary>  
    /// 增加导弹路线特效
    /// </summary>
    /// <param name="fxName"></param>
    /// <returns></returns> 
    public GameObject GetPath(string fxName)
    {
        string fullName = "Path/" + fxName;
        return GetResources<GameObject>(fullName);
    }
    public Texture GetCrossHair(string crossName)
    {
        string fullName = "Crosshair/" + crossName;
        return GetResources<Texture>(fullName);
    }

	private Dictionary<string,AudioClip> aclipPool=new Dictionary<string, AudioClip>();

	public void ClearClipPool()
	{
		aclipPool.Clear ();
	}

}
