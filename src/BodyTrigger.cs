/*
 * Handles what the rider's body touches. A Finish trigger ends the run, and untagged or Ground
 * triggers crash the bike, but both only act while Motorcycle_Controller.Instance exists and has
 * not crashed. Tagged scenery triggers start or stop Animators or set the static flags that
 * dhabamove reads, and a brokewood collision hands that object to physics.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{

    public bool finish;

    void Start()
    {
        finish = false;
        // Stops the body's collider from colliding with its parent's collider, when the parent has
        // one.
        if (transform.parent.GetComponent<Collider>())
        	Physics.IgnoreCollision(GetComponent<Collider>(), transform.parent.GetComponent<Collider>());
    }

    void OnTriggerEnter(Collider collider)
    {
        // Once finished, every later trigger is ignored, including crashes and animations.
        if (finish) return;
        if (collider.gameObject.tag == "Finish") {
            if (Motorcycle_Controller.Instance != null && Motorcycle_Controller.Instance.crash == false) {
                finish = true;
                Motorcycle_Controller.Instance.isControllable = false;
                // The rear wheel is found through the root of this hierarchy, not through the
                // static Instance.
                transform.root.GetComponentInChildren<Motorcycle_Controller>().rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
                MenuManager.Instance.Finished();
            }

        } 
	    else if(collider.gameObject.tag == "Untagged" || collider.gameObject.tag == "Ground") {			
			if (Motorcycle_Controller.Instance != null && Motorcycle_Controller.Instance.crash == false) {
                Debug.Log("Crashed with " + collider.gameObject.name);
                Motorcycle_Controller.Instance.Crashed();
            }					
		}

        

        // These tag checks still run after a crash, because only the finish flag returns early.
        if (collider.gameObject.tag == "animobject")
        {
            collider.transform.parent.gameObject.GetComponent<Animator>().enabled=true;
        }
        if (collider.gameObject.tag == "dhabaobject")
        {
            print("123565");
            dhabamove.count = 1;
            dhabamove.dhababool = true;
        }
        if (collider.gameObject.tag == "dhabaobject1")
        {
            print("123565");
            dhabamove.count = 2;
            dhabamove.dhababool = true;
        }
        if (collider.gameObject.tag == "moveforward")
        {
            collider.transform.parent.gameObject.GetComponent<Animator>().enabled = true;
        }
    }
	/// <summary>
	/// Only moveforward animations stop on exit, so they play just while the body is inside the
	/// trigger.
	/// </summary>
	void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "moveforward")
        {
            collider.transform.parent.gameObject.GetComponent<Animator>().enabled = false;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "brokewood")
        {
            // Turning off isKinematic lets the physics engine move the object from now on.
            collision.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
