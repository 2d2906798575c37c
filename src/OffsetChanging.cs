/*
 * Scrolls the tyre texture in step with car speed each frame and can spawn a random
 * BuildingObjects prefab at Point.
 */
using DraraTix_Developer;
using UnityEngine;

public class OffsetChanging : MonoBehaviour {
    public Renderer TyreTexture;
    float offset = 0;
    RCC_CarControllerV3 CarController;
    public GameObject Dig;
    public UnityEngine.UI.Text UserText;
    public Transform Point;
    public GameObject [] BuildingObjects;

    void Start() {
        CarController = GetComponent<RCC_CarControllerV3>();
    }

    void Update() 
    {
        TyreTexture.material.SetTextureOffset("_MainTex", new Vector2(0, CarController.speed / 10));
    }

    public void DropGarbage()
    {
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked.
        Instantiate(BuildingObjects[Random.Range(0,BuildingObjects.Length)],Point.transform.position,Point.transform.rotation);
    }
}
