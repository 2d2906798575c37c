/*
 * Turns a character 90 degrees whenever a one-unit linecast ahead of it, one unit above its
 * origin, hits something, and plays its death on any collision.
 */
using UnityEngine;

public class PopulationScript : MonoBehaviour {


	public Transform startpoint;
	public Transform endpoint;

	public RaycastHit hit;

	public Animator myanimator;

	bool isdead;

	// Use this for initialization
	void Start () {


		GameObject RayCastStart=new GameObject();
		GameObject RayCastEnd=new GameObject();

		RayCastStart.transform.position=transform.position+Vector3.up;
		RayCastEnd.transform.position=transform.position+transform.forward+Vector3.up;


		// Parenting the markers makes them turn with the character, so after each 90-degree turn
		// the probe points along the new heading.
		RayCastStart.transform.parent = transform;
		RayCastEnd.transform.parent = transform;


		startpoint = RayCastStart.transform;
		endpoint = RayCastEnd.transform;


		myanimator = transform.GetComponent<Animator>();

	}
	
	void FixedUpdate () {

		if (!isdead) {
			if (Physics.Linecast (startpoint.position, endpoint.position, out hit)) {

				if (hit.collider != null) {
					transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 90, transform.localEulerAngles.z);

				}
			}
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.collider != null && !isdead ) {
			myanimator.Play ("death");
			Destroy (gameObject,3);
			isdead = true;
			// isdead stops the turning and any repeat of the death, and the box collider is
			// disabled so the body no longer collides.
			gameObject.GetComponent<BoxCollider> ().enabled = false;
		}
	}


}
