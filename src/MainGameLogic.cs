/*
 * Shows or hides the car enter and exit buttons on request, as VehicleLogic does when Doug reaches
 * or leaves a car, and loads the scene at build index 3 three seconds after LoseGame starts.
 */
using System.Collections;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;

public class MainGameLogic : MonoBehaviour
{
    public GameObject carEnterButton;
    public GameObject carExitButton;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ActivateCarEnterButton()
    {
        carEnterButton.gameObject.SetActive(true);
    }

    public void DisableCarEnterButton()
    {
        carEnterButton.gameObject.SetActive(false);
    }

    public void ActivateCarExitButton()
    {
        carExitButton.gameObject.SetActive(true);
    }

    public void DisableCarExitButton()
    {
        carExitButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only waits and loads the scene when the caller passes it to StartCoroutine; calling it
    /// directly does nothing.
    /// </summary>
    public IEnumerator LoseGame()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(3);
    }
}
