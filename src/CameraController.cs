/*
 * Follows a target in LateUpdate. The position eases toward the target plus an offset, and the
 * rotation eases toward looking at the target plus another offset. Instance refers to the camera
 * that woke last.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    public Transform _Target;
    public float	 _PositionLerpMod = 1f;
    public float	 _RotationLerpMod = 1f;

    private Transform _Transform;
    public Vector3	_PositionOffset;
    public Vector3	_RotationOffset;

    void Awake()
    {
        Instance = this;
        _Transform = transform;
    }

    void LateUpdate()
    {
        if (!_Target)
            return;

        // A factor of 1 snaps to the goal, while 0.1 covers a tenth of the gap each frame, so the
        // smoothing depends on frame rate.
        _Transform.position = Vector3.Lerp(transform.position, _Target.position + _PositionOffset, _PositionLerpMod);

        Quaternion newRotation = Quaternion.LookRotation((_Target.position + _RotationOffset) - _Transform.position);
        _Transform.rotation = Quaternion.Slerp(_Transform.rotation, newRotation, _RotationLerpMod);
    }
}
