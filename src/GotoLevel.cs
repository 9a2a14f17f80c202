/*
 * Keeps a single object alive across scene loads, exposes it through Instance and switches off its
 * FightUI component when it starts.
 */
using UnityEngine;

public class GotoLevel : MonoBehaviour {

    private static GotoLevel instance;
    public static GotoLevel Instance
    {
        get { return instance; }
    }
    public FightUI fu;
	void Awake () {
        instance = this;
	}
	void OnDestroy(){
        instance = null;
	}
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
        fu = this.GetComponent<FightUI>();
        fu.enabled = false;
	}
	

	void OnLevelWasLoaded () {

	}
}
