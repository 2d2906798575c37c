// The start: lays out a level with the project's classes, as a scene would, and runs it.
using UnityEngine;
using UnityEngine.AI;
using Invector.CharacterController;

public static class Level
{
	/// <summary>
	/// The `at` argument is a world position even when a parent is given, because the position
	/// setter converts it into the parent's frame.
	/// </summary>
	public static GameObject Make(string name, Vector3 at, string tag = "Untagged", Transform parent = null)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent;
		made.transform.position = at;
		return made;
	}

	/// <summary>
	/// Takes the object out of Engine's running list, so its components never get Start or Update;
	/// only copies made with Object.Instantiate join the scene.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		var prefab = new GameObject(name);
		Engine.Prefab(prefab);
		return prefab;
	}

	/// <summary>
	/// GameManager and LevelManager are later found through Instance, and the DeathSound
	/// AudioSource is found by name. Each call adds fresh ones, which is why Main calls it again
	/// after the scene load.
	/// </summary>
	public static LevelManager Manager(GameObject player, int objectives)
	{
		Make("GameManager", default).AddComponent<GameManager>();
		Make("DeathSound", default).AddComponent<AudioSource>();
		var level = Make("LevelManager", default).AddComponent<LevelManager>();
		level.PlayerMain = player;
		level.Objectives = objectives;
		return level;
	}

	/// <summary>
	/// The Fist child is a trigger box tagged Hitbox at the player's own spot, so it overlaps
	/// whatever touches the player, while the player's own box is solid.
	/// </summary>
	public static GameObject Player(Vector3 at, float health)
	{
		var player = Make("Player", at, "Player");
		player.AddComponent<vThirdPersonController>().currentHealth = health;
		player.AddComponent<BoxCollider>();
		Make("Fist", at, "Hitbox", player.transform).AddComponent<BoxCollider>().isTrigger = true;
		return player;
	}

	/// <summary>
	/// Each call makes a new Bullet prefab with its own Explosion prefab, so every enemy's gun
	/// copies a separate pair.
	/// </summary>
	public static GameObject Bullet()
	{
		var bullet = Prefab("Bullet");
		bullet.AddComponent<BulletScript>().Explosive = Prefab("Explosion");
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BoxCollider>().isTrigger = true;
		return bullet;
	}

	public static Patrol Enemy(Vector3 at, params Vector3[] route)
	{
		var enemy = Make("Enemy", at, "Enemy");
		var patrol = enemy.AddComponent<Patrol>();
		// The route points are separate root objects, so they stay put while the enemy moves; an
		// empty route gives an empty points array.
		patrol.points = System.Array.ConvertAll(route, point => Make("Point", point).transform);
		patrol.StartChaseDistance = 10;
		patrol.LoseDistance = 15;
		patrol.AttackRange = 6;
		patrol.enemytype = Patrol.EnemyType.Range;
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<Animator>();
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<bl_MiniMapItem>();
		enemy.AddComponent<BoxCollider>();
		var gun = enemy.AddComponent<GunScript>();
		gun.FireRate = 2;
		// The muzzle child sits one unit above the enemy's spot.
		gun.MuzzleFlash = Make("Muzzle", at + Vector3.up, parent: enemy.transform).AddComponent<ParticleSystem>();
		gun.Bullet = Bullet();
		return patrol;
	}

	public static PopulationScript Pedestrian(Vector3 at)
	{
		var walker = Make("Pedestrian", at);
		walker.AddComponent<Animator>();
		walker.AddComponent<BoxCollider>();
		return walker.AddComponent<PopulationScript>();
	}

	public static GameObject Car(Vector3 at, Vector3 velocity)
	{
		var car = Make("Car", at, "Car");
		car.AddComponent<Rigidbody>().velocity = velocity;
		car.AddComponent<RCC_CarControllerV3>();
		car.AddComponent<BoxCollider>();
		var garbage = car.AddComponent<OffsetChanging>();
		garbage.TyreTexture = Make("Tyre", at, parent: car.transform).AddComponent<Renderer>();
		// The Point child sits 2 units behind the car along z, and the Tyre child holds the
		// Renderer whose material OffsetChanging gets.
		garbage.Point = Make("Point", at + new Vector3(0, 0, -2), parent: car.transform).transform;
		garbage.BuildingObjects = new[] { Prefab("House"), Prefab("Shop") };
		return car;
	}

	public static PickDropController PickDrop(Vector3 pick, Vector3 drop)
	{
		var controller = Make("PickDropController", default).AddComponent<PickDropController>();
		controller.Pick = Make("Pick", pick).transform;
		controller.Drop = Make("Drop", drop).transform;
		controller.Picker = Prefab("Picker");
		controller.Droper = Prefab("Droper");
		// Picker and Droper are prefabs, so they act only once copied; each copy gets a
		// RescueSCript and a NavMeshAgent.
		foreach (GameObject rescuer in new[] { controller.Picker, controller.Droper })
		{
			rescuer.AddComponent<RescueSCript>();
			rescuer.AddComponent<NavMeshAgent>();
		}
		return controller;
	}

	static void Main()
	{
		var player = Player(new(0, 0, 30), 1);
		var enemy = Enemy(default, new(-3, 0, 0), new(3, 0, 0), new(0, 0, 3));
		var walker = Pedestrian(new(30, 0, 0));
		// The wall sits 1.2 ahead of the pedestrian and 1 up, clear of its box: boxes of size 1
		// touch only when their centres are under 1 apart on every axis.
		Make("Wall", new(30, 1, 1.2f)).AddComponent<BoxCollider>();
		var car = Car(new(-50, 0, -50), new(0, 0, 10));
		var garbage = car.GetComponent<OffsetChanging>();
		var cars = new[] { car.AddComponent<CustomCar>(), Make("Second car", default).AddComponent<CustomCar>() };
		PickDrop(new(100, 0, 0), new(100, 0, 5));
		Manager(player, 1);
		var agent = enemy.GetComponent<NavMeshAgent>();
		// Five runs of 1.5 s give 7.5 s of patrolling, walking and rescue trips.
		for (int i = 0; i < 5; i++)
		{
			Engine.Run(1.5f);
			Say($"enemy heads to {agent.destination}, Walk {enemy.GetComponent<Animator>().GetBool("Walk")}; {Object.FindObjectOfType<RescueSCript>()?.gameObject.name} on its way");
		}
		garbage.DropGarbage();
		Say($"pedestrian turned {walker.transform.localEulerAngles.y}; tyre offset {garbage.TyreTexture.material.GetTextureOffset("_MainTex").y}; dropped {(GameObject.Find("House(Clone)") ?? GameObject.Find("Shop(Clone)")).name}; cars left: {car.name}, {cars[1] != null}");
		// 9 units away is inside the StartChaseDistance of 10 and outside the AttackRange of 6.
		player.transform.position = enemy.transform.position + new Vector3(0, 0, 9);
		for (int i = 0; i < 6; i++)
		{
			Engine.Run(0.5f);
			Say($"enemy {enemy.AIState}, player health {player.GetComponent<vThirdPersonController>().currentHealth:0.##}, status {GameManager.Instance.GameStatus}");
		}
		// 30 units is beyond the LoseDistance of 15.
		player.transform.position = enemy.transform.position + new Vector3(0, 0, 30);
		Engine.Run(0.5f);
		Say($"player far: enemy {enemy.AIState}, heads to {agent.destination}; gizmos:");
		// SendMessage finds OnDrawGizmos by reflection on each enabled behaviour of the enemy, and
		// the Gizmos calls print what they draw.
		enemy.gameObject.SendMessage("OnDrawGizmos");
		// Destroys every root object not marked kept, along with its children.
		Engine.LoadScene();
		var level = Manager(car, 1);
		level.Transformed = true;
		// The new enemy has no route and sits 1.1 ahead of the car along z.
		var target = Enemy(car.transform.position + new Vector3(0, 0, 1.1f));
		// One step moves the car 10 × 0.02 = 0.2, leaving centres 0.9 apart, so the boxes overlap
		// and Contacts sends enter messages; the speed reads 10 × 3.6 = 36 km/h.
		Engine.Run(Engine.Step);
		Say($"scene loaded, car kept {car != null}, enemy gone {enemy == null}; car at {car.GetComponent<RCC_CarControllerV3>().speed} km/h hit a new enemy: objectives {level.Objectives}, status {GameManager.Instance.GameStatus}");
		Engine.Run(5);
		Say($"enemy removed {target == null}");
	}

	/// <summary>
	/// Prefixes each line with Time.time to two decimals.
	/// </summary>
	static void Say(string line) => System.Console.WriteLine($"[{Time.time:0.00} s] {line}");
}
