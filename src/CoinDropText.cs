using UnityEngine;
using UnityEngine.UI;

public class CoinDropText : MonoBehaviour {
	float spawnCounter;
	float moveAmt;
	float moveSpeed = 1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Speed grows every frame, so the text rises faster and faster.
		moveAmt += moveSpeed * Time.deltaTime;
		transform.position += new Vector3(0, moveAmt * 2.0f, 0);

		spawnCounter += Time.deltaTime;
		if (spawnCounter >= 1.0f) {
			// Reset before disabling so a pooled reuse starts from rest.
			moveAmt = 0;
			spawnCounter = 0;
			gameObject.SetActive(false);
		}
	}
}
