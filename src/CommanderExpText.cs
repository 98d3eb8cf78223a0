using UnityEngine;
using UnityEngine.UI;

public class CommanderExpText : MonoBehaviour {
	float spawnCounter;
	float moveAmt;
	float moveSpeed = 1;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Drifts right, accelerating.
		moveAmt += moveSpeed * Time.deltaTime;
		transform.position += new Vector3(moveAmt * 1.5f, 0, 0);

		spawnCounter += Time.deltaTime;
		// Destroyed after 1.75 s instead of returned to a pool.
		if (spawnCounter >= 1.75f) {
			Destroy(gameObject);
		}
	}
}
