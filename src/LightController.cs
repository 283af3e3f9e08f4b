using UnityEngine;

public class LightController : MonoBehaviour {

    public GameObject[] lights;
    public GameObject lookatObject;

	// Update is called once per frame
	void Update () {
        // Aimed again every frame so the lights follow a moving object.
        foreach (GameObject light in lights)
        {
            light.transform.LookAt(lookatObject.transform);
        }
	}
}
