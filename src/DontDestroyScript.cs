using UnityEngine;

public class DontDestroyScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Keeps this object alive across scene loads. Passing the component keeps its whole
        // GameObject.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
