/*
 * Spins the object about its local Z axis, speed degrees per second, positive direction.
 */
using UnityEngine;

public class rotaionPz : MonoBehaviour
{
  public float speed;

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(0, 0, speed * Time.deltaTime);
        }
}
