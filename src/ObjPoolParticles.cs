using UnityEngine;

public class ObjPoolParticles : MonoBehaviour
{
	private float spawnCounter;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		spawnCounter += Time.deltaTime;
		if (spawnCounter >= 1f)
		{
			spawnCounter = 0f;
			// Resetting the counter before deactivating gives a reused pooled object a fresh
			// one-second lifetime.
			gameObject.SetActive(false);
		}
	}
}
