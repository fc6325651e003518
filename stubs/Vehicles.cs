// Stand-in for Realistic Car Controller (the driven car's speed, set by the host as the player
// drives, and the camera that follows a car) and for the weapon kit's WeaponLauncher.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class WeaponLauncher : MonoBehaviour
{
    public GameObject bullet;
    /// <summary>Seconds between two shots.</summary>
    public float fireRate = 0.5f;
    float nextShot;

    /// <summary>Fires a copy of the bullet prefab from the launcher's place.</summary>
    public void Shoot()
    {
        if (Time.time < nextShot)
            return;
        nextShot = Time.time + fireRate;
        Instantiate(bullet, transform.position, transform.rotation);
    }
}
