/*
 * Scrolls the renderer's main texture sideways to animate water.
 */
using UnityEngine;

public class Scrollwater : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public Renderer rend;
    void Start()
    {
        rend = GetComponent<Renderer>();
    }
    void Update()
    {
        // The offset is elapsed time times scrollSpeed, so at 0.5 it is 5 after 10 seconds.
        float offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex",new Vector2(offset, 0));
    }
}
