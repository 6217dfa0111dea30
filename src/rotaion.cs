/*
 * Spins the object about its local Y axis, speed degrees per second, negative direction.
 */
using UnityEngine;

public class rotaion : MonoBehaviour {
    public float speed;
	void Update () {
        transform.Rotate(0, -speed * Time.deltaTime, 0);
    }
}
