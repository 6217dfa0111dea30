/*
 * Ping-pongs this object to _PositionOffset and back over _Speed seconds, starting after _Delay.
 */
using UnityEngine;

public class TweenController : MonoBehaviour
{
	public Vector3 _PositionOffset;

	public float _Speed;

	public float _Delay;

	private void Start()
	{
		LeanTween.moveLocal(gameObject, transform.localPosition + _PositionOffset, _Speed).setLoopPingPong().setDelay(_Delay);
	}
}
