/*
 * Shakes the camera when the bike crashes: for _Duration seconds of real time the camera jumps
 * around its place by up to the amount given, then it is put back where it was.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float _Duration = 0.5f;

    public void DoShake(float amount)
    {
        StartCoroutine(Shake(amount));
    }

    IEnumerator Shake(float amount)
    {
        Vector3 _origin = transform.localPosition;
        float t = _Duration;

        while (t > 0f)
        {
            transform.localPosition = _origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
            t -= Time.unscaledDeltaTime;
            yield return null;
        }

        transform.localPosition = _origin;
    }
}
