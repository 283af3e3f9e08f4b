using UnityEngine;
using HutongGames.PlayMaker;
 
    public class flyUp : MonoBehaviour {

    /// <summary>
    /// Object stays put until this is set true.
    /// </summary>
    public bool flyingAway;

    // Use this for initialization
    void Start () {      

    }
	
	// Update is called once per frame
	void Update () {
	    if (flyingAway == true)
        {
            // Scaling by deltaTime gives one unit per second regardless of frame rate.
            transform.position += (new Vector3(0, 1, 0)*Time.deltaTime);
        }
	}
}
