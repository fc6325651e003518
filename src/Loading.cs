using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Waits each frame until scene 2 has fully streamed in.
		if(Application.GetStreamProgressForLevel(2) == 1) {

            // Time.timeScale carries across scene loads, so it is reset here.
            Time.timeScale = 1;

            GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().hideCPIcon();

            SceneManager.LoadScene(2);

        }
	}
}
