/*
 * Moves this object toward followObject each frame at speed units per second, stopping there
 * without overshooting.
 */
using UnityEngine;

public class LightLookat : MonoBehaviour {

    public GameObject followObject;
    public float speed;

	// Update is called once per frame
	void Update () {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, followObject.transform.position, step);
	}
}
