using UnityEngine;

public class SelectedHeroCircle : MonoBehaviour {
	private float rotationsPerMinute = 5.0f;

	void Update(){
		if(GameManager.Instance.selectedHero != null){
			if (GameManager.Instance.selectedHero.currHp > 0) {

				transform.position = new Vector3 (GameManager.Instance.selectedHero.transform.position.x, GameManager.Instance.selectedHero.transform.position.y + 0.1f, GameManager.Instance.selectedHero.transform.position.z);
				// Raised 0.1 above the hero; 360 degrees per revolution over 60 seconds gives 6
				// degrees per second per rpm, so 5 rpm spins 30 degrees per second around z.
				transform.Rotate (0.0f, 0.0f, 6.0f * rotationsPerMinute * Time.deltaTime);
			} else {
				// A selected hero at zero or less hp is treated like no selection; the circle is
				// parked at the fixed point (0, 25, 0).
				transform.position = new Vector3 (0f, 25f, 0f);
			}
		}else{
			transform.position = new Vector3(0f,25f,0f);
		}
	}

}
