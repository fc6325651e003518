/*
 * Switches the player between on-foot third-person play and driving by toggling canvases and
 * cameras, replaces a scene car with a drivable prefab instance, keeps the cash total in
 * PlayerPrefs, and handles pause, resume and scene loads. CarEnterButtonPressed sets newCar.
 * Update reads newCar to show or hide the exit button through MainGameLogic, and
 * CarExitButtonPressed needs it, so exit must follow an enter that spawned a car.
 */
using UnityEngine;
using System.Collections;
using Opsive.ThirdPersonController;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainGameUIManager : MonoBehaviour {

	[HideInInspector]
	public GameObject newCar;
	/// <summary>
	/// Set on the first frame the driven car's speed exceeds 1, so Update calls
	/// DisableCarExitButton only once.
	/// </summary>
	[HideInInspector]
	public bool carExitBool;

	public GameObject thirdPersonCanvas;
	public GameObject playerCamera;
	public GameObject RCCCamera;
	public GameObject player;
	public GameObject RCCCanvas;
	[HideInInspector]
	public GameObject carToDrive;
	[HideInInspector]
	public string carName;
	public GameObject[] car;

	public Transform dummyLocation;

	public GameObject crosshair;
	[HideInInspector]
	public int playerCash;
	public Text cashText;

	public GameObject pauseCanvas;
	public GameObject videoAdButton;
	public GameObject pauseButton;

	// Use this for initialization
	void Start () {
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().pauseMusic ();
		playerCash = PlayerPrefs.GetInt ("playerCash");
		cashText.text = "" + playerCash;
		GameObject.Find ("AdsInappManager").GetComponent<AdsInappManager> ().hideBannerAd ();
	}

	void Update ()
	{
		if (newCar != null)
		{
			// At speed 1 or below, the exit button is activated again on every frame.
			if (newCar.GetComponent <RCC_CarControllerV3> ().speed <= 1)
				GetComponent <MainGameLogic> ().ActivateCarExitButton ();

			if (newCar.GetComponent <RCC_CarControllerV3> ().speed > 1 && !carExitBool)
			{
				GetComponent <MainGameLogic> ().DisableCarExitButton ();
				carExitBool = true;
			}
		}
	}

	public void CarEnterButtonPressed ()
	{
		pauseButton.gameObject.SetActive(false);
		thirdPersonCanvas.gameObject.SetActive (false);
		playerCamera.gameObject.SetActive (false);
		RCCCamera.gameObject.SetActive (true);
		RCCCanvas.gameObject.SetActive (true);
		// The player object waits at dummyLocation while driving, and CarExitButtonPressed moves
		// it back beside the car.
		player.transform.position = new Vector3 (dummyLocation.position.x, dummyLocation.position.y, dummyLocation.position.z);
		GetComponent <MainGameLogic> ().DisableCarEnterButton ();
		if (carToDrive != null)
		{
			Transform chosenCarTransform = carToDrive.transform;
			// Destroy is deferred to the end of the frame, so this transform's adjusted position
			// and its rotation can still be read when the replacement is instantiated below.
			chosenCarTransform.position = new Vector3 (chosenCarTransform.position.x, 0.15f, chosenCarTransform.position.z);
			Destroy (carToDrive.gameObject); 
			GameObject chosenCar = GetCarToInstantiate (carName);
			newCar = Instantiate (chosenCar, chosenCarTransform.position, chosenCarTransform.rotation);
			RCCCamera.GetComponent <RCC_Camera> ().playerCar = newCar.transform;
		}

		GetComponent <SpawnPointLogic> ().AddCar ();
	}

	public void CarExitButtonPressed ()
	{
		pauseButton.gameObject.SetActive(true);
		RCCCamera.gameObject.SetActive (false);
		RCCCanvas.gameObject.SetActive (false);
		thirdPersonCanvas.gameObject.SetActive (true);
		playerCamera.gameObject.SetActive (true);
		EnableCrosshair ();

		// Only direct children named ExitPosition are checked. With several matches the last one
		// wins, and with none the player stays at dummyLocation.
		foreach (Transform children in newCar.transform)
		{
			if (children.name == "ExitPosition")
				player.transform.position = children.transform.position;
		}
		// The car is kept for 5 seconds of scaled time, so a pause delays its removal. On foot the
		// exit button stays hidden, as Update offers it only while newCar is set.
		StartCoroutine (DestroyCar (newCar));
		newCar = null;
		GetComponent <MainGameLogic> ().DisableCarExitButton ();
	}

	/// <summary>
	/// Maps an instantiated car's name, which carries Unity's "(Clone)" suffix, to a drivable
	/// prefab: SplineCar1 gives car[0] through SplineCar5 giving car[4]. Any other name returns
	/// null.
	/// </summary>
	public GameObject GetCarToInstantiate (string name)
	{
		GameObject temp = null;

		if (name == "SplineCar1(Clone)")
			temp = car [0];

		else if (name == "SplineCar2(Clone)")
			temp = car [1];

		else if (name == "SplineCar3(Clone)")
			temp = car [2];

		else if (name == "SplineCar4(Clone)")
			temp = car [3];

		else if (name == "SplineCar5(Clone)")
			temp = car [4];

		return temp;
	}

	public IEnumerator DestroyCar (GameObject car)
	{
		yield return new WaitForSeconds (5);
		Destroy (car);
	}

	public void EnableCrosshair ()
	{
		crosshair.GetComponent <Image> ().enabled = true;

		foreach (Transform children in crosshair.transform)
		{
			children.GetComponent <Image> ().enabled = true;
		}
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so each call adds 40 to 100, and
	/// a total of 250 becomes 290 to 350. The total is saved at once so it survives a scene reload.
	/// </summary>
	public void UpdateCash()
	{
		playerCash += Random.Range (40, 101);
		PlayerPrefs.SetInt ("playerCash", playerCash);
		PlayerPrefs.Save ();
		cashText.text = "" + playerCash;
	}

	public void UpdateStackCash ()
	{
		playerCash += Random.Range (300, 501);
		PlayerPrefs.SetInt ("playerCash", playerCash);
		PlayerPrefs.Save ();
		cashText.text = "" + playerCash;
	}

	public void EnableSpawnPopup ()
	{
		GameObject.Find ("PopupManager").GetComponent <PopUpManager> ().DisplaySpawnPopup ();
		player.GetComponent <RigidbodyCharacterController> ().checkedForSpawn = true;
		player.GetComponent <RigidbodyCharacterController> ().optionSelected = true;
	}

	public void EnableVideoPopup ()
	{
		GameObject.Find ("PopupManager").GetComponent <PopUpManager> ().DisplayVideoSpawnPopup ();
		player.GetComponent <RigidbodyCharacterController> ().checkedForSpawn = true;
		player.GetComponent <RigidbodyCharacterController> ().optionSelected = true;
	}

	public void pauseClicked ()
	{
		pauseCanvas.gameObject.SetActive (true);
		// A time scale of 0 freezes scaled time until resumeClicked, replayClicked or
		// mainMenuClicked sets it back to 1.
		Time.timeScale = 0f;
		// The video button is shown only when a rewarded video is ready at the moment of pausing.
		if (GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().isRewardedVideoAvailable ()) {
			videoAdButton.gameObject.SetActive (true);
		} else {
			videoAdButton.gameObject.SetActive (false);
		}
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().showInterstitialAd ();
	}

	public void resumeClicked ()
	{
		pauseCanvas.gameObject.SetActive (false);
		Time.timeScale = 1f;
	}

	public void replayClicked ()
	{
		// Time.timeScale persists across scene loads, so it is reset before loading build index 1,
		// or the new scene would start frozen.
		Time.timeScale = 1f;
		SceneManager.LoadScene (1);
	}

	public void mainMenuClicked ()
	{
		GameObject.Find ("MusicManager").GetComponent <MusicManager> ().resumeMusic ();
		Time.timeScale = 1f;
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().showBannerAd ();
		SceneManager.LoadScene (0);
	}

	public void VideoAdButtonPressed ()
	{
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().showRewardedVideo ();
	}
}
