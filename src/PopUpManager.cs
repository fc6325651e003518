using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton that owns every pop-up dialog; the first instance wins and lives across scene loads.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	private static PopUpManager instance = null;
	public Image okButton;
	public GameObject popUpCanvas;
	public Text popUpHeadingText;
	public Text popUpMessageText;
	public Image spawnYesButton;
	public Image spawnNoButton;
	public Image watchVideoYesButton;
	public Image watchVideoNoButton;
	public Image appQuitYesButton;
	public Image appQuitNoButton;

	void Awake()
	{
		// if the singleton has already been initialized
		if(instance != null)
		{
			// A copy brought in by a reloaded scene is removed at once, so the first instance
			// keeps its button and text references.
			DestroyImmediate(gameObject);//Avoid doing anything else
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		}

	}

	void Start ()
	{
		DontDestroyOnLoad(this.gameObject);
		// The canvas is kept separately so the dialog survives the scene reload done by the
		// respawn handlers.
		DontDestroyOnLoad(popUpCanvas);
		DontDestroyOnLoad(popUpHeadingText);
		DontDestroyOnLoad(popUpMessageText);
	}

	void OnDestroy()//Clears the singleton reference.
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Heading and message are not set here, so the last text set on them is shown.
	/// </summary>
	public void DisplayPopUp()//Shows a pop up with only the OK button.
	{
		appQuitNoButton.gameObject.SetActive(false);
		appQuitYesButton.gameObject.SetActive(false);
		watchVideoNoButton.gameObject.SetActive(false);
		watchVideoYesButton.gameObject.SetActive(false);
		spawnYesButton.gameObject.SetActive(false);
		spawnNoButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive (true);
		popUpCanvas.gameObject.SetActive(true);
	}

	public void OKPressed() //When OK is pressed close PopUp.
	{
		popUpCanvas.gameObject.SetActive(false);
	}

	public void displayApplicationQuitPopup()//Popup when back button is pressed.
	{
		watchVideoNoButton.gameObject.SetActive(false);
		watchVideoYesButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		spawnYesButton.gameObject.SetActive(false);
		spawnNoButton.gameObject.SetActive(false);
		appQuitNoButton.gameObject.SetActive(true);
		appQuitYesButton.gameObject.SetActive(true);
		popUpHeadingText.text = "Alert";
		popUpMessageText.text = "Are you sure you want to quit this game?";
		popUpCanvas.gameObject.SetActive(true);
	}

	public void quitGame()//If user says yes then quit game. 
	{
		Application.Quit ();
	}

	public void DisplaySpawnPopup()//If player dies then show this pop up.
	{
		appQuitNoButton.gameObject.SetActive(false);
		appQuitYesButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		watchVideoNoButton.gameObject.SetActive(false);
		watchVideoYesButton.gameObject.SetActive(false);
		spawnYesButton.gameObject.SetActive(true);
		spawnNoButton.gameObject.SetActive(true);
		popUpHeadingText.text = "Alert";
		popUpMessageText.text = "Do you want to spend $600 to respawn?";
		popUpCanvas.gameObject.SetActive(true);
	}

	public void SpawnYesButtonPressed() //Deducts user's cash and respawns player.
	{
		GameObject manager = GameObject.Find("ScriptManager");
		// The balance drops by 600, the price in the spawn message; for example, 1000 becomes 400.
		manager.GetComponent<MainGameUIManager>().playerCash = manager.GetComponent<MainGameUIManager>().playerCash - 600;
		PlayerPrefs.SetInt("playerCash", manager.GetComponent<MainGameUIManager>().playerCash);
		// Saved to disk before the scene reload so the new balance persists.
		PlayerPrefs.Save();
		manager.GetComponent<MainGameUIManager>().cashText.text = string.Empty + manager.GetComponent<MainGameUIManager>().playerCash;
		popUpCanvas.gameObject.SetActive(false);
		// Scene index 1 is reloaded to respawn; the pop-up was hidden first because its canvas
		// persists.
		SceneManager.LoadScene(1);
	}

	public void SpawnNoButtonPressed() //Ends the game.
	{
		// The LoseGame coroutine runs on this object, which is not destroyed by scene loads.
		StartCoroutine(GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().LoseGame());
		popUpCanvas.gameObject.SetActive(false);
	}

	public void DisplayVideoSpawnPopup()//If the player dies display this pop up.
	{
		appQuitNoButton.gameObject.SetActive(false);
		appQuitYesButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		spawnYesButton.gameObject.SetActive(false);
		spawnNoButton.gameObject.SetActive(false);
		watchVideoNoButton.gameObject.SetActive(true);
		watchVideoYesButton.gameObject.SetActive(true);
		popUpHeadingText.text = "Watch Video!";
		popUpMessageText.text = "Do you want to watch a video to respawn?";
		popUpCanvas.gameObject.SetActive(true);
	}

	public void watchVideoYesPressed() //Shows the rewarded video; Store respawns the player once it is watched.
	{
		// The pop-up stays up until then, so a video that is not shown still leaves the No button.
		GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showRewardedVideo();
	}

	public void WatchVideoNoPressed() //End the game.
	{
		StartCoroutine(GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().LoseGame());
		popUpCanvas.gameObject.SetActive(false);
	}
}
