/*
 * At scene start, starts the cloud login once when the LoadCloudAccount preference is X, then
 * clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CloudLoadManager : MonoBehaviour
{
	void Start()
	{
		string loadCloud = PlayerPrefs.GetString("LoadCloudAccount");
		if (loadCloud == "X")
		{
			Debug.Log("reloading IntroScene with Cloud login");
			LoginManager.Instance.startLoginStuff();

			PlayerPrefs.SetString("LoadCloudAccount", string.Empty);
		}

	}


	void Update()
	{

	}
}
