/*
 * Enables one of two Animators when BodyTrigger raises the static flag, choosing by count.
 */
using UnityEngine;
public class dhabamove : MonoBehaviour {
    public static bool dhababool;
    public static int count;
    public GameObject updown;
    public GameObject downup;
    void Update () {
        if (dhababool == true)
        {
            if (count == 1)
            {
                updown.transform.gameObject.GetComponent<Animator>().enabled = true;
            }
            if (count == 2)
            {
                downup.transform.gameObject.GetComponent<Animator>().enabled = true;
            }
            // Clearing the flag makes each request act once, and any other count does nothing.
            dhababool = false;
        }
    }
}
