/*
 * Spawns a bullet at the muzzle aimed at the player, limited by a fire-rate cooldown, with a sound
 * and muzzle flash; Start must run before Shoot so the audio source exists.
 */
using UnityEngine;

//Bullet Firing Script//

public class GunScript : MonoBehaviour
{

    public ParticleSystem MuzzleFlash;
    public GameObject Impact;
    private GameObject temporaryImpact;
    public float Damage = 1f;
    public float Range = 100f;
    public float FireRate = 15f;
    private float NextTimeToFire;

    public AudioClip FireSound;
    private AudioSource GunPlay;

    public GameObject Bullet;

    private void Start()
    {
        GunPlay = GetComponent<AudioSource>();
        GunPlay.clip = FireSound;
    }

    private Vector3 fwd;
    public void Shoot()
    {
        
    
        if (!LevelManager.Instance.Transformed)
        {
            fwd = LevelManager.Instance.PlayerMain.transform.position - MuzzleFlash.transform.position;
        }
        else
        {
            // When transformed, the aim point is raised 3 units above the player's position.
            fwd = LevelManager.Instance.PlayerMain.transform.position + Vector3.up * 3 - MuzzleFlash.transform.position;
        }
        
        if (Time.time > NextTimeToFire)
        {
            // With FireRate 15, the next shot opens 1/15 ≈ 0.067 s later; earlier calls do
            // nothing.
            NextTimeToFire = Time.time + 1f / FireRate;

            GunPlay.Play();
            MuzzleFlash.Play();

            //Generate Bullet
            GameObject newBullet = Instantiate(Bullet, MuzzleFlash.transform.position, MuzzleFlash.transform.rotation);
            // The bullet receives a unit-length direction from the muzzle toward the aim point.
            newBullet.GetComponent<BulletScript>().EnemyTransform = fwd.normalized;

            newBullet.GetComponent<BulletScript>().Fire();
        }
    }

}
