using UnityEngine;

public class FirstOfAllLoadingScript : MonoBehaviour {

	public FirstOfAllLoadingScript() {
	}
	
	
	
	/// <summary>
	/// Static, so it stays set for the whole process across scene loads.
	/// </summary>
	private static bool _dexLoaded = false;

    void Awake()
    {
        if (!_dexLoaded)
        {
            _dexLoaded = true;
        }


    }
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
