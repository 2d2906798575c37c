/*
 * Spawns a rescue object two seconds after start that travels from the Drop point to the Pick
 * point; running the coroutine with "Drop" does the reverse trip.
 */
using UnityEngine;
using DraraTix_Developer;

public class PickDropController : SingletonPattern<PickDropController>
{
	public GameObject Picker,Droper;
	public Transform Pick,Drop;

    void Start () {
		StartCoroutine(PickAndDrop("Pick"));
    }
    void Update () {
        
    }

	/// <summary>
	/// Any string other than "Pick" or "Drop" ends the coroutine without spawning.
	/// </summary>
	public System.Collections.IEnumerator PickAndDrop(string PickDrop)
	{
		if(PickDrop == "Pick")
		{
			Debug.Log("InsidePick");
			yield return new WaitForSeconds(2);
			GameObject G = Instantiate(Picker);
			G.transform.position = Drop.transform.position;
			G.GetComponent<RescueSCript>().Destination = Pick;
		}
		else if (PickDrop == "Drop")
		{
			Debug.Log("InsideDrop");
			yield return new WaitForSeconds(2);
			GameObject G = Instantiate(Droper);
			G.transform.position = Pick.transform.position;
			G.GetComponent<RescueSCript>().Destination = Drop;
		}
	}
}
