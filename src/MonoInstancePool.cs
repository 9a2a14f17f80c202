using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class MonoInstancePool
{
    protected MonoInstancePool() { }


    private static Dictionary<string, Component> sInstancePool = new Dictionary<string, Component>();

    /**
	 * getInstance
	 * @param bDontDestroy if this mono instance only create in game start
	 * true is create a game object in start, then Don't Destroy any time 
	 * (an easy call is use MonoInstancePool in your static class, so no need to call bDontDestroy to be true again in Awake() )
	 * 
	 * @return T instance of sub class of Mono Script
	 * 
	 */
    public static T getInstance<T>(bool bDontDestroy = false, string sGameObjectName = null) where T : Component
    {
        String key = typeof(T).FullName;
        if (sGameObjectName != null)
        {
            key = sGameObjectName;
        }

        if (sInstancePool.ContainsKey(key))
        {
            if (sInstancePool[key] != null)
            {
                return sInstancePool[key] as T;
            }
            else
            {
                sInstancePool.Remove(key);
            }
        }

        sInstancePool.Add(key, CreateNewInstance<T>(bDontDestroy, sGameObjectName));
        return sInstancePool[key] as T;
    }

    public static T CreateNewInstance<T>(bool bDontDestroy = false, string name = null) where T : Component
    {
        String key = typeof(T).FullName;
        if (name != null)
        {
            key = name;
        }

        GameObject gameObject = new GameObject();
        gameObject.name = key;
        if (bDontDestroy)
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }

        return gameObject.AddComponent<T>();
    }
}
