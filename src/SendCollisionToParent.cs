/*
 * Sits on a wheel and reports to Motorcycle_Controller.Instance: collision enter and exit set or
 * clear frontGround or rearGround by isFront. Bomb and hurdle tags cause a crash, and tunel and
 * brokewood objects change on contact.
 */
using UnityEngine;

public class SendCollisionToParent : MonoBehaviour
{
	public bool isFront;

	public GameObject flame;

	public static bool startbool;

	public static bool countbool;

	public static int count;

	public Material tunelMaterial;

	private GameObject sound;

	private void OnCollisionEnter(Collision collision)
	{
		if (Motorcycle_Controller.Instance != null)
		{
			if (isFront)
			{
				Motorcycle_Controller.Instance.frontGround = true;
			}
			else
			{
				Motorcycle_Controller.Instance.rearGround = true;
			}
		}
		// The crash check stops a second wheel from repeating the crash; bombs also turn on flame.
		if (collision.gameObject.tag == "bomb" && Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash)
		{
			Debug.Log("Crashed with " + GetComponent<Collider>().gameObject.name);
			Motorcycle_Controller.Instance.Crashed();
			flame.SetActive(true);
		}
		if (collision.gameObject.tag == "hurdle" && Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash)
		{
			Debug.Log("Crashed with " + GetComponent<Collider>().gameObject.name);
			Motorcycle_Controller.Instance.Crashed();
		}
		if (collision.gameObject.tag == "tunel")
		{
			collision.gameObject.GetComponent<MeshRenderer>().material = tunelMaterial;
		}
		if (collision.gameObject.tag == "brokewood")
		{
			// Going non-kinematic hands the object over to physics.
			collision.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (Motorcycle_Controller.Instance != null)
		{
			if (isFront)
			{
				Motorcycle_Controller.Instance.frontGround = false;
			}
			else
			{
				Motorcycle_Controller.Instance.rearGround = false;
			}
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "coin")
		{
			// Turning the collider off first makes each coin count once. count is static, so both
			// wheels add to one total.
			collider.transform.GetComponent<BoxCollider>().enabled = false;
			count++;
			countbool = true;
			collider.transform.GetChild(0).gameObject.SetActive(true);
			collider.transform.GetComponent<AudioSource>().enabled = true;
			collider.transform.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
