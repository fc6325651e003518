using UnityEngine;

public class GlobalGameObject : MonoBehaviour
{
	private static GlobalGameObject instance = null;
	// Use this for initialization
	void Awake()
	{
		// Later copies destroy themselves, so one instance persists across scenes.
		if (instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	void Start () 
	{      
		
    // Starting values are written only when key "123" is absent, so saved cash is never reset.
    if(PlayerPrefs.HasKey("123"))
    {
			 
		}
		else
		{
			PlayerPrefs.SetInt("123", 2000);
      PlayerPrefs.SetInt("playerCash", 100);
			PlayerPrefs.Save();
		}
		
		//Prevent the game object from being destroyed when switching scenes
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
