/*
 * Spins the object about its local X axis, speed degrees per second, negative direction.
 */
using UnityEngine;

public class rotaionx : MonoBehaviour
{
  public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(-speed * Time.deltaTime, 0, 0);
    }
}
