using CSFramework;
using UnityEngine;

public class BGMWatcher : MonoBehaviour
{
    private GameObject BGMObject;

	// Use this for initialization
	void Start ()
    {
        // The player is looked up by name once at Start. One created later is not found.
        BGMObject = GameObject.Find("BGMPlayer");
	}

    // Kills the gameobject. used by DOTween event
    public void KillBGM()
    {
        if (BGMObject)
            Destroy(BGMObject);
    }
}
