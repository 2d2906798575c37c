/*
 * Launches a projectile along a stored vector. When it touches an object tagged Player or Car, it
 * takes 0.45 health from the player, signals a loss once health drops below zero, and spawns an
 * explosion before removing itself.
 */
using UnityEngine;
using DraraTix_Developer;

public class BulletScript : MonoBehaviour
{
    [HideInInspector]
    public Vector3 EnemyTransform;
    public GameObject Explosive;
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Fire()
    {
        transform.LookAt(LevelManager.Instance.PlayerMain.transform);
        // The added velocity is EnemyTransform times five, so (0, 0, 2) gives an instant speed of
        // 10 along z regardless of mass; the LookAt above only turns the model and does not steer
        // this force.
        GetComponent<Rigidbody>().AddForce(EnemyTransform * 5, ForceMode.VelocityChange);
        // The bullet is removed after two seconds if nothing is hit first.
        Destroy(gameObject, 2);
    }
    public void OnTriggerEnter(Collider C)
    {
        if (C.tag == "Player" || C.tag == "Car")
        {
            if (C.tag == "Player")
            {
                Debug.Log("TUzzzz");
                LevelManager.Instance.PlayerMain.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth -= 0.45f;
                // The check is strictly below zero, so health landing exactly on 0 does not end
                // the level.
                if (LevelManager.Instance.PlayerMain.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth < 0)
                {
                    GameManager.Instance.GameStatus = "Loose";
                    LevelManager.Instance.OnLevelCheck();
                }
            }
            if (C.tag == "Car")
            {
                LevelManager.Instance.PlayerMain.GetComponent<Invector.CharacterController.vCharacterStandalone>().currentHealth -= 0.45f;
                // This branch reads health from vCharacterStandalone on the player object and
                // copies it into the first HUD slider found.
                FindObjectOfType<Invector.CharacterController.vHUDController>().healthSlider.value = LevelManager.Instance.PlayerMain.GetComponent<Invector.CharacterController.vCharacterStandalone>().currentHealth;
                if (LevelManager.Instance.PlayerMain.GetComponent<Invector.CharacterController.vCharacterStandalone>().currentHealth < 0)
                {
                    GameManager.Instance.GameStatus = "Loose";
                    LevelManager.Instance.OnLevelCheck();
                }
            }
            // Both tags reach this point; colliders with any other tag leave the bullet untouched.
            GameObject explosion = Instantiate(Explosive, transform.position, transform.rotation);
            Destroy(explosion, 2);
            Destroy(gameObject);
        }
    }
}
