/*
 * Tests the project's scripts through Level's builders, running Engine for set times and asserting
 * on objects, fields and console output. The constructor clears the previous test's root objects
 * and routes Console into log, so Debug.Log and Gizmos lines can be checked. Engine's static lists
 * and Time.time carry over between tests, so each starts from whatever LoadScene leaves behind.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class Jobs
{
	readonly StringWriter log = new();

	public Jobs()
	{
		Engine.LoadScene();
		System.Console.SetOut(log);
	}

	/// <summary>
	/// Counts live objects by exact name: copies end in "(Clone)", and prefabs are not counted
	/// because Engine.Prefab drops them from the list.
	/// </summary>
	static int Count(string name) => Engine.objects.Count(made => made.name == name);

	/// <summary>
	/// Copies a fresh bullet prefab at the given spot with zero velocity and runs one step, so it
	/// starts and meets whatever it overlaps; callers compare the result to null to see whether it
	/// was destroyed.
	/// </summary>
	static GameObject Hit(Vector3 at)
	{
		var bullet = Object.Instantiate(Level.Bullet(), at, default);
		Engine.Run(Engine.Step);
		return bullet;
	}

	[Fact]
	public void Patrol_walks_its_points_in_order_and_wraps()
	{
		Level.Manager(Level.Player(new(0, 0, 50), 1), 1);
		var enemy = Level.Enemy(default, new(2, 0, 0), new(2, 0, 2), new(0, 0, 2));
		var visited = new List<int>();
		// Engine.Run comes after the check in each pass, so 150 passes cover 3 s, and visited
		// keeps each change of destPoint.
		for (int step = 0; step < 150; step++, Engine.Run(Engine.Step))
			if (visited.LastOrDefault() != enemy.destPoint)
				visited.Add(enemy.destPoint);
		Assert.Equal(new[] { 1, 2, 0, 1 }, visited.Take(4));
		// visited[^2] is the point before the latest destPoint, which the agent is expected to
		// still be heading for.
		Assert.Equal(enemy.points[visited[^2]].position, enemy.GetComponent<NavMeshAgent>().destination);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Walk"));
	}

	[Fact]
	public void Enemy_chases_a_near_player_and_gives_up_on_a_far_one()
	{
		// A bare Player-tagged object 9 away, inside the chase distance of 10 and outside the
		// attack range of 6.
		var player = Level.Make("Player", new(0, 0, 9), "Player");
		Level.Manager(player, 1);
		var enemy = Level.Enemy(default, new Vector3(0, 0, -2));
		var agent = enemy.GetComponent<NavMeshAgent>();
		Engine.Run(0.1f);
		Assert.Equal((Patrol.State.Chase, 5f, 6f, true), (enemy.AIState, agent.speed, agent.stoppingDistance, enemy.GetComponent<Animator>().GetBool("Run")));
		player.transform.position = new(0, 0, 30);
		Engine.Run(0.1f);
		Assert.Equal((Patrol.State.Run, 0f, enemy.points[0].position), (enemy.AIState, agent.stoppingDistance, agent.destination));
	}

	/// <summary>
	/// With Transformed set, the aim is expected 3 units above the player's position.
	/// </summary>
	[Theory, InlineData(false, 0), InlineData(true, 3)]
	public void Enemy_in_range_faces_the_player_and_fires_at_most_FireRate_bullets_a_second(bool transformed, float above)
	{
		var player = Level.Make("Player", new(0, 0, 5), "Player");
		Level.Manager(player, 1).Transformed = transformed;
		var enemy = Level.Enemy(default);
		var gun = enemy.GetComponent<GunScript>();
		Engine.Run(0.5f);
		var bullet = Object.FindObjectOfType<BulletScript>();
		// The expected velocity is the unit vector from muzzle to aim point times 5: muzzle
		// (0,1,0) and aim (0,0,5) give (0,-1,5)/√26 × 5 ≈ (0,-0.98,4.9).
		Assert.Equal(((player.transform.position + Vector3.up * above - gun.MuzzleFlash.transform.position).normalized * 5, Vector3.forward, 1), (bullet.GetComponent<Rigidbody>().velocity, enemy.transform.forward, Count("Bullet(Clone)")));
		Assert.True(enemy.GetComponent<AudioSource>().isPlaying && gun.MuzzleFlash.isPlaying);
		Engine.Run(0.1f);
		// At 0.6 s a second bullet exists and no third, for a FireRate of 2.
		Assert.Equal(2, Count("Bullet(Clone)"));
		Engine.Run(1.5f);
		Assert.True(bullet == null);
	}

	[Fact]
	public void Bullet_hurts_the_player_or_the_car_and_explodes_for_2_seconds_but_ignores_other_tags()
	{
		var player = Level.Player(default, 1);
		var level = Level.Manager(player, 1);
		// A bullet dropped on the player is destroyed and takes 0.45 from health 1, leaving 0.55.
		Assert.True(Hit(default) == null);
		Assert.Equal((0.55f, 1), (player.GetComponent<vThirdPersonController>().currentHealth, Count("Explosion(Clone)")));
		// A box tagged Enemy leaves a bullet untouched; the 2 s run before it lets the first
		// explosion expire.
		Level.Make("Wall", new(0, 0, -9), "Enemy").AddComponent<BoxCollider>();
		Engine.Run(2);
		Assert.True(Hit(new(0, 0, -9)) != null);
		Assert.Equal(0, Count("Explosion(Clone)"));
		var car = level.PlayerMain = Level.Car(new(9, 0, 0), default);
		car.AddComponent<vCharacterStandalone>().currentHealth = 1;
		var hud = car.AddComponent<vHUDController>();
		hud.healthSlider = car.AddComponent<UnityEngine.UI.Slider>();
		Hit(car.transform.position);
		Assert.Equal((0.55f, 0.55f), (car.GetComponent<vCharacterStandalone>().currentHealth, hud.healthSlider.value));
	}

	[Fact]
	public void Player_loses_only_below_zero_health()
	{
		// From 0.45, one hit leaves exactly 0 with no status, and the second, at -0.45, gives
		// "Loose".
		Level.Manager(Level.Player(default, 0.45f), 1);
		Hit(default);
		Assert.Null(GameManager.Instance.GameStatus);
		Hit(default);
		Assert.Equal("Loose", GameManager.Instance.GameStatus);
		Assert.Contains("Level Failed", log.ToString());
	}

	[Theory, InlineData(1, "Win"), InlineData(2, null)]
	public void Player_hitbox_kills_an_enemy_and_the_last_one_wins_the_level(int objectives, string status)
	{
		var level = Level.Manager(Level.Player(default, 1), objectives);
		// The enemy spawns on the player's Fist trigger, so one step brings the hitbox contact.
		var enemy = Level.Enemy(default).gameObject;
		Engine.Run(Engine.Step);
		Assert.True(enemy.GetComponent<bl_MiniMapItem>() == null && enemy.GetComponent<GunScript>() == null && GameObject.Find("DeathSound").GetComponent<AudioSource>().isPlaying);
		// With 1 objective the count reaches 0 and the level is won; with 2 it reaches 1 and the
		// status stays null.
		Assert.Equal(("Death", objectives - 1, status), (enemy.GetComponent<Animator>().state, level.Objectives, GameManager.Instance.GameStatus));
		Engine.Run(5);
		Assert.True(enemy == null);
	}

	[Fact]
	public void Enemy_ignores_an_enemy_hitbox_and_a_car_at_30_but_not_a_faster_car()
	{
		Level.Manager(Level.Player(new(0, 0, 50), 1), 1);
		var enemy = Level.Enemy(default);
		// Claw is made at the origin and then parented, keeping its world spot, so it overlaps the
		// enemy while its parent is tagged Enemy.
		Level.Make("Claw", default, "Hitbox", Level.Make("Ally", new(9, 0, 9), "Enemy").transform).AddComponent<BoxCollider>().isTrigger = true;
		// 25/3 m/s is 30 km/h; starting 1.1 behind, one step of about 0.167 brings the centres
		// under 1 apart.
		Level.Car(new(0, 0, -1.1f), new(0, 0, 25 / 3f));
		Engine.Run(0.1f);
		Assert.True(enemy != null);
		Level.Car(new(0, 0, 1.1f), new(0, 0, -10));
		Engine.Run(0.1f);
		Assert.True(enemy == null);
	}

	[Fact]
	public void Pedestrian_turns_only_while_blocked_and_dies_once_on_a_collision()
	{
		var walker = Level.Pedestrian(default);
		var box = walker.GetComponent<BoxCollider>();
		Engine.Run(0.1f);
		Assert.Equal(0, walker.transform.localEulerAngles.y);
		// The wall is 1.2 ahead and 1 up, clear of the walker's box.
		Level.Make("Wall", new(0, 1, 1.2f)).AddComponent<BoxCollider>();
		Engine.Run(0.1f);
		Assert.Equal(90, walker.transform.localEulerAngles.y);
		// The rock 0.5 to the side overlaps the walker's box, so a collision is sent.
		Level.Make("Rock", new(0.5f, 0, 0)).AddComponent<BoxCollider>();
		Engine.Run(0.1f);
		Assert.Equal(("death", false), (walker.GetComponent<Animator>().state, box.enabled));
		// Re-enabling the box checks that a later contact does not disable it again.
		box.enabled = true;
		Engine.Run(3);
		Assert.True(box.enabled && walker == null);
	}

	[Fact]
	public void Tyre_texture_offset_is_the_speed_over_10()
	{
		var car = Level.Car(default, new(0, 0, 10));
		Engine.Run(0.1f);
		// 10 m/s is 36 km/h, and 36 / 10 = 3.6.
		Assert.Equal(3.6f, car.GetComponent<OffsetChanging>().TyreTexture.material.GetTextureOffset("_MainTex").y, 4);
	}

	[Fact]
	public void DropGarbage_puts_a_random_building_at_the_point()
	{
		var garbage = Level.Car(default, default).GetComponent<OffsetChanging>();
		for (int drop = 0; drop < 20; drop++)
			garbage.DropGarbage();
		// The range 1 to 19 asserts that both House and Shop copies appear among the 20 drops.
		Assert.InRange(Count("House(Clone)"), 1, 19);
		Assert.Equal(garbage.Point.position, GameObject.Find("Shop(Clone)").transform.position);
	}

	[Fact]
	public void Picker_and_Droper_shuttle_between_the_points()
	{
		// Pick and Drop are 5 apart, which an agent at the stub's 3.5 units a second covers in
		// about 1.43 s.
		var controller = Level.PickDrop(new(5, 0, 0), default);
		Engine.Run(2.1f);
		var picker = Object.FindObjectOfType<RescueSCript>();
		Assert.Equal(("Picker(Clone)", controller.Pick, true), (picker.gameObject.name, picker.Destination, Vector3.Distance(picker.transform.position, controller.Drop.position) < 0.5f));
		Engine.Run(3.3f);
		var droper = Object.FindObjectOfType<RescueSCript>();
		Assert.Equal(("Droper(Clone)", controller.Drop, true), (droper.gameObject.name, droper.Destination, Vector3.Distance(droper.transform.position, controller.Pick.position) < 0.5f));
	}

	[Fact]
	public void PickAndDrop_of_another_string_spawns_nothing()
	{
		var controller = Level.PickDrop(new(5, 0, 0), default);
		// Disabling the controller stops its own messages, while StartCoroutine still runs the
		// given routine.
		controller.enabled = false;
		controller.StartCoroutine(controller.PickAndDrop("Loose"));
		Engine.Run(3);
		Assert.True(Object.FindObjectOfType<RescueSCript>() == null);
	}

	[Fact]
	public void First_car_is_kept_across_a_scene_load_and_a_later_one_destroys_itself()
	{
		var first = Level.Make("Car", default).AddComponent<CustomCar>();
		var later = Level.Make("Car", default).AddComponent<CustomCar>();
		Engine.Run(Engine.Step);
		Engine.LoadScene();
		Assert.True(later == null && first != null);
		Assert.Equal("Car Instance", first.gameObject.name);
	}

	[Fact]
	public void Patrol_gizmos_link_each_point_to_the_previous_one()
	{
		Level.Enemy(default, new(2, 0, 0), new(2, 0, 2), new(0, 0, 2)).gameObject.SendMessage("OnDrawGizmos");
		// Three points give two lines and two spheres, because the first point has no previous one
		// to link.
		Assert.Equal("Gizmos line (2, 0, 0) to (2, 0, 2)\nGizmos wire sphere at (2, 0, 2), radius 0.5\nGizmos line (2, 0, 2) to (0, 0, 2)\nGizmos wire sphere at (0, 0, 2), radius 0.5\n", log.ToString());
	}
}
