using UnityEngine;
using UnityEngine.AI;

public class RescueSCript : MonoBehaviour
{
	public Transform Destination;
	NavMeshAgent agent;

	void Start () {
		agent = GetComponent<NavMeshAgent>();
		agent.destination = Destination.position;
	}

	// On arrival the other half of the trip starts, and this one is removed.
	void Update () {
		if (!agent.pathPending && agent.remainingDistance < 0.5f)
		{
			PickDropController Controller = PickDropController.Instance;
			Controller.StartCoroutine(Controller.PickAndDrop(Destination == Controller.Pick ? "Drop" : "Pick"));
			Destroy(gameObject);
		}
	}
}
