/*
 * Runs the main menu. Each button plays the click sound from SoundManager and then hands off to
 * the cross-promotion, ads or popup object it finds by name, while Play loads scene build index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUIManager : MonoBehaviour {

	public GameObject videoAdButton;

	// Use this for initialization
	void Start () {
		GameObject.Find ("CrossPromotion").GetComponent <CrossPromotion> ().showCPIcon ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape, which Unity also raises for the Android back button, opens the quit popup rather
		// than exiting here.
		if (Input.GetKeyDown (KeyCode.Escape))
			GameObject.Find ("PopupManager").GetComponent <PopUpManager> ().displayApplicationQuitPopup ();
	}

	public void playPressed()
	{
		GameObject.Find ("SoundManager").GetComponent <SoundManager> ().playSound ();
		SceneManager.LoadScene (1);
	}

	public void AppOfTheDayPressed ()
	{
		GameObject.Find ("SoundManager").GetComponent <SoundManager> ().playSound ();
		GameObject.Find ("CrossPromotion").GetComponent <CrossPromotion> ().showCPInterstatial ();
	}

	public void RateUsPressed ()
	{
		GameObject.Find ("SoundManager").GetComponent <SoundManager> ().playSound ();
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().showRateUs ();
	}

	public void PrivacyPolicyPressed () {
		GameObject.Find ("SoundManager").GetComponent <SoundManager>().playSound ();
		GameObject.Find ("AdsInappManager").GetComponent<AdsInappManager> ().ShowPrivacyPolicy ();
	}

	public void MoreGamesPressed()
	{
		GameObject.Find ("SoundManager").GetComponent <SoundManager> ().playSound ();
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager>().showMoreApps();
	}

	/// <summary>
	/// Unlike the other buttons, this one plays no click sound before showing the rewarded video.
	/// </summary>
	public void VideoAdButtonPressed ()
	{
		GameObject.Find ("AdsInappManager").GetComponent <AdsInappManager> ().showRewardedVideo ();
	}
}
