/*
 * Animates one pooled coin falling out of a defeated enemy, then pays out and recycles it. Update
 * does nothing while the prestige pause is on. On the first unpaused frame after activation, it
 * picks the sorting layer and the drop animation. After 2.5 seconds, the coin with coinNum 1 alone
 * credits coinAmt and shows its effects. Every coin then resets and deactivates for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDrop : MonoBehaviour {
	public int coinNum;
	public bool isBoss;
	public double coinAmt;
	public Enemy fromEnemy;
	float spawnCounter;
	Animator animator;
	SpriteRenderer spriteRenderer;
	/// <summary>
	/// Starts true, and initObject sets it true again, so each activation replays the drop
	/// animation once.
	/// </summary>
	bool shouldInit = true;

	// Use this for initialization
	void Start () {
		GameObject spriteObj = transform.GetChild(0).gameObject;
		animator = spriteObj.GetComponent<Animator>();
		spriteRenderer = spriteObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Restores the timer and the init flag before deactivating, so the pooled object starts fresh
	/// the next time it is enabled.
	/// </summary>
	void initObject() {
		shouldInit = true;
		spawnCounter = 0.0f;
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Returning early also stops the timer, so a paused coin waits and does not expire.
		if (GameManager.Instance.prestigePause) {
			return;
		}

		if (shouldInit) {
			shouldInit = false;
			if (fromEnemy != null && spriteRenderer != null) {
				spriteRenderer.sortingLayerName = fromEnemy.spriteRender0.sortingLayerName;
			}
			// Values 0 and 1 pick the left and straight drops, and any other number falls through
			// to the right drop.
			if (coinNum == 0) {
				animator.Play("drop_left");
			} else if (coinNum == 1) {
				animator.Play("drop_straight");
			} else {
				animator.Play("drop_right");
			}
		}

		spawnCounter += Time.deltaTime;
		if (spawnCounter >= 2.5f) {
			// Coins with other numbers only vanish, so coinAmt is counted once per drop.
			if (coinNum == 1) {
				if (GameManager.Instance.settingsCombatTexts) {
					GameObject newObj = UIManager.Instance.getPoolObject(UIManager.Instance.poolGoldText);
					if (newObj != null) {
						UtilityMethods.MoveUiElementToWorldPosition(newObj.GetComponent<RectTransform>(), transform.position + new Vector3(0, -0.5f, 0));
						Text dropText = newObj.GetComponent<Text>();
						dropText.color = UIManager.colorYellow;
						if (isBoss == false) {
							dropText.fontSize = 20;
						} else {
							dropText.fontSize = 24;
						}
						// Rounds coinAmt to a whole number before the display formatting, for
						// example 1234.6 becomes "1235".
						dropText.text = "+"+UIManager.Instance.convertNumberFormat(coinAmt.ToString("0"));
						newObj.SetActive(true);
					}
				}

				GameManager.Instance.goldAmt += coinAmt;
				AchievementManager.Instance.listAch[16].currAmt += coinAmt;
				AchievementManager.Instance.checkIfAchComplete(16);

				if (GameManager.Instance.settingsParticleEffects) {
					GameObject newObj = UIManager.Instance.getPoolObject(UIManager.Instance.poolGoldDropParticles);
					if (newObj != null) {
						newObj.transform.position = transform.position + new Vector3(0, -0.5f, 0);
						ParticleSystem part = newObj.GetComponent<ParticleSystem>();
						newObj.SetActive(true);
						part.Play();
					}
				}

				SoundManager.Instance.playCoin();
			}
			initObject();
		}
	}
}
