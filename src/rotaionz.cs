/*
 * Spins the object about its local Z axis, speed degrees per second, negative direction.
 */
using UnityEngine;

public class rotaionz : MonoBehaviour
{
  public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 0, -speed * Time.deltaTime);
    }
}
