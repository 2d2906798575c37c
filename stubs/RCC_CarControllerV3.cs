// Stand-in for the car controller asset: the car's speed in km/h, from its Rigidbody each physics step.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float speed;

	void FixedUpdate()
	{
		speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
	}
}
