/*
 * Drives the level-failed screen: on start it resumes music, shows the saved cash and requests
 * cross-promotion, interstitial and banner ads, then each frame toggles the rewarded-video button
 * by ad availability. The menu, replay and more-games handlers play a sound first; menu loads
 * scene 0 and replay scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelFailed : MonoBehaviour {

	public Text cashText;
	public GameObject videoAdButton;

	// Use this for initialization
	void Start () {

        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();

        // Shows 0 if no playerCash value has been saved, since that is the GetInt default.
        cashText.text = "" + PlayerPrefs.GetInt("playerCash");

        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPInterstatial();
        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showInterstitialAd();
        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showBannerAd();

    }
	
	// Update is called once per frame
	void Update () {
		
		// Runs every frame, so the button follows availability as it changes.
		if(GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().isRewardedVideoAvailable()) {

			videoAdButton.gameObject.SetActive(true);

		} else if(!GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().isRewardedVideoAvailable()) {

			videoAdButton.gameObject.SetActive(false);

		}

	}

    public void mainMenuClicked() {

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        SceneManager.LoadScene(0);

    }

	public void replayClicked() {

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        // Only replay hides the cross-promotion interstitial before loading.
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().hideCPInterstitial();

        SceneManager.LoadScene(1);

    }

    public void moreGamesClicked() {

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showMoreApps();

    }

	public void VideoAdButtonPressed()
	{


		GameObject.Find("AdsInappManager").GetComponent<AdsInappManager>().showRewardedVideo();

	}

}
