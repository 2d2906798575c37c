/*
 * Runs a NavMesh enemy through a state machine that patrols waypoints, chases the player from
 * LevelManager, attacks in range, and dies when hit. FixedUpdate changes state from the distance
 * to the player, then FindState does the steering for that state, so Run advances waypoints and
 * Chase re-targets the player each physics step. Trigger and car-collision callbacks both go
 * through OnHit, which lowers the level's objective count on death.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.AI;
using DraraTix_Developer;


public class Patrol : MonoBehaviour
{
	public Transform[] points;
	public int destPoint = 0;
	NavMeshAgent agent;
	public float StartChaseDistance;
	public float LoseDistance;
	public float AttackRange;
	Animator Anim;
	Rigidbody RB;

	//Reset Proper Variables 
	public enum EnemyType{Melee,Range}
	public enum State{Idle,walk,Run,Attack,Die,Chase,Retrieve};

	public EnemyType enemytype;
	public State AIState = State.Idle;

	public int health = 100;
	bool isDead;
	//END Reset Proper Variables 

	void Start ()
	{
		agent = GetComponent<NavMeshAgent>();
		Anim = GetComponent <Animator>();
		RB = GetComponent<Rigidbody>();

		// With autobraking off the agent doesn't slow at each waypoint; FindState switches to the
		// next point once it is within 0.5 units.
		agent.autoBraking = false;
		agent.speed = 2.5f;

	}

	/// <summary>
	/// With three points and destPoint 2, the agent heads to points[2] and destPoint wraps to 0, so
	/// the route loops.
	/// </summary>
	void GotoNextPoint() 
	{
		// Returns if no points have been set up
		if (points.Length == 0)
			return;

		// Set the agent to go to the currently selected destination.
		agent.destination = points[destPoint].position;

		// Choose the next point in the array as the destination,
		// cycling to the start if necessary.
		destPoint = (destPoint + 1) % points.Length;
	}

	void FixedUpdate()
	{
        //Make Sure the TargetObject is not NULL BEFORE ANYTHING ELSE
        if(isDead == false && LevelManager.Instance.PlayerMain!= null)
        {
		if(AIState == State.Idle){ AIState = State.Run;}
		else if(AIState == State.Run){
		if(Vector3.Distance(transform.position,LevelManager.Instance.PlayerMain.transform.position)<StartChaseDistance)
		{
		 AIState = State.Chase;
		 // Setting stoppingDistance to AttackRange makes the agent halt at attack range, and the
		 // Chase branch below uses it as the distance for starting an attack.
		 agent.stoppingDistance = AttackRange;
		 agent.speed = 5f;
		}
		}

		if(AIState == State.Chase)
		{
			if(Vector3.Distance(transform.position,LevelManager.Instance.PlayerMain.transform.position) > LoseDistance)
			{
				agent.stoppingDistance = 0f;				
				GotoNextPoint();
				AIState = State.Run;
			}
			else
				if(Vector3.Distance(transform.position,LevelManager.Instance.PlayerMain.transform.position) < agent.stoppingDistance)
			{
				//If Player is Close
				AIState = State.Attack;
				GetComponent<Animator>().SetBool ("Shoot", true);
				GetComponent<Rigidbody>().drag = 5f;
				GetComponent<Animator>().SetBool ("Run", false);
				Debug.Log("Heyyyyyaaaahhhhhhh");
			}
		}

		if(AIState == State.Attack)
		{
			if(Vector3.Distance(transform.position,LevelManager.Instance.PlayerMain.transform.position) < AttackRange)
			{
				if(enemytype == EnemyType.Melee) //Melee Attack
				{
                    //Activate Attack System
					MeleeAttacks();
				}
				else{//Range Attack
					//Activate Range Attack
					RangeAttacks();
				}
			}
			else
				if(Vector3.Distance(transform.position,LevelManager.Instance.PlayerMain.transform.position) > AttackRange+1)
			{
				// The attack ends only beyond AttackRange+1; between AttackRange and that distance
				// the state stays Attack without attacking, so the enemy doesn't flip between
				// states at the edge.
				AIState = State.Chase;
				Anim.SetBool ("Shoot", false);
				Anim.SetBool ("Run", true);
				RB.drag = 0.05f;
				Chase();	
			}

		}

		FindState();
	}
	}
	
	public void FindState()
	{
		//Use This to Find what State is Activated
		switch(AIState)
		{
			case State.Run:

					// Waits until no path is being computed and the agent is within 0.5 units,
					// then slows to walk speed and picks the next waypoint.
					if (!agent.pathPending && agent.remainingDistance < 0.5f)
				{	
					agent.speed = 2.5f;
					Anim.SetBool ("Walk", true);
					Anim.SetBool ("Run", false);
					transform.LookAt (null);
						GotoNextPoint();
					}
			break;

			case State.Chase:
				Chase();
				break;

			case State.Retrieve:
				Retrieve();
				break;
		}
	}

	public void Chase()
	{
		Anim.SetBool ("Walk", false);
		Anim.SetBool ("Run", true);
		agent.destination = LevelManager.Instance.PlayerMain.transform.position;
	}

	public void Retrieve()
	{
		GotoNextPoint();
	}

	public void MeleeAttacks()
	{
	}

	public void RangeAttacks()
	{
		//Look At the Player
		transform.LookAt(LevelManager.Instance.PlayerMain.transform);
		GetComponent<GunScript>().Shoot();
	}

	public void OnHit()
	{
        // With the default health of 100, one hit reaches 0, so each qualifying hit kills.
        health -= 100;
        if(health <= 0)
		{
		GetComponent <bl_MiniMapItem>().DestroyItem(true);

		Destroy(GetComponent<GunScript>());
		Anim.Play("Death");
		GameObject.Find("DeathSound").GetComponent<AudioSource>().Play();
		LevelManager.Instance.Objectives--;
		LevelManager.Instance.OnLevelCheck();
		Debug.LogError("hideeee");

		// The object is removed after 5 seconds so the death animation can play; isDead and
		// removing this component stop further AI updates.
		Destroy(gameObject,5);
        isDead = true;
        Destroy(GetComponent<Patrol>());
		}
	}

	public void OnTriggerEnter(Collider Collide)
	{
		// Hitboxes whose parent is tagged Enemy are ignored, and health>0 keeps a dead enemy from
		// being processed again.
		if(Collide.tag == "Hitbox" && Collide.transform.parent.tag !="Enemy" && health>0)
		{
			OnHit();
		}
	}

	public void OnCollisionEnter(Collision Collide)
	{
		// Only a car whose controller speed is above 30 counts as a hit.
		if(Collide.collider.tag == "Car" && Collide.gameObject.GetComponent<RCC_CarControllerV3>().speed > 30 && health>0)
		{
			OnHit();
		}
	}

	public Color RayColor = Color.white;

	void OnDrawGizmos()
  	{
   	Gizmos.color = RayColor;
    // Draws a line from each waypoint to the next and a sphere on every point but the first.
    for (int i = 0; i < points.Length; i++) {
        Vector3 position = points[i].position;
		
        if (i > 0) {
            Vector3 previous = points[i - 1].position;
 
            Gizmos.DrawLine(previous, position);
            Gizmos.DrawWireSphere(position, 0.5f);
        }
    }
 		}
}
