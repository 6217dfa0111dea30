/*
 * Draws a red 700-unit gizmo line along +X from here.
 */
using UnityEngine;

public class StartController : MonoBehaviour
{
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(700f, 0f, 0f));
	}
}
