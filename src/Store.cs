/*
 * Adds 50 cash to the saved total when a rewarded video finishes, then refreshes the cash label of
 * the open scene, chosen by build index. In scene 2 it also closes the pop-up and loads scene 1 if
 * the player is dead.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {

		void Start () {
				Debug.Log (SceneManager.GetActiveScene ().buildIndex);
		}

		void Update () {
		}

		public void userCompletedChartboostVideo() {
				// A missing key reads as 0, so the first reward saves 50.
				int currentCash = PlayerPrefs.GetInt ("playerCash");
				currentCash = currentCash + 50;

				PlayerPrefs.SetInt ("playerCash", currentCash);
				// Writes to disk at once so the reward survives an app exit.
				PlayerPrefs.Save ();

				if(SceneManager.GetActiveScene().buildIndex == 2) {
						GameObject.Find("ScriptManager").GetComponent<MainGameUIManager> ().cashText.text = ""+currentCash;
						// A video watched while the player lies dead, as the respawn pop-up offers, respawns him.
						if(GameObject.Find("ScriptManager").GetComponent<MainGameUIManager> ().player.GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController> ().isDead) {
								GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpCanvas.SetActive (false);
								SceneManager.LoadScene (1);
						}
				}

				if(SceneManager.GetActiveScene().buildIndex == 3) {
						// Scene 3 shows cash through its LevelFailed component instead.
						GameObject.Find ("ScriptManager").GetComponent<LevelFailed> ().cashText.text = "" + currentCash;
				}
		}

}
