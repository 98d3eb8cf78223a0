/*
 * Turns a dropped chest into gold after 2.5 seconds of unpaused time. It adds coinAmt to the
 * player's gold and to the total-gold achievement, optionally shows a yellow gold popup and chest
 * particles, and plays a sound. It then resets its own state and deactivates itself. On its first
 * unpaused frame it copies the sorting layer of the enemy it came from.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldChest : MonoBehaviour
{
	public bool isBoss = false;
	public double coinAmt = 0;
	
	public Enemy fromEnemy;
	
	/// <summary>
	/// Seconds counted toward the 2.5 second payout; it does not grow while prestigePause holds,
	/// because Update returns first.
	/// </summary>
	private float spawnCounter = 0f;
	
	private SpriteRenderer spriteRenderer;
	
	/// <summary>
	/// While true, the sorting-layer copy is still pending; initObject sets it back so the next
	/// activation copies from the current fromEnemy.
	/// </summary>
	private bool shouldInit = true;
	
	void Start()
	{
		GameObject goChild = transform.GetChild(0).gameObject;
		
		spriteRenderer = goChild.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
	}
    
    void initObject()
    {
        shouldInit = true;
		
		spawnCounter = 0f;
		
		gameObject.SetActive(false);
    }

	void Update()
	{
    	if(GameManager.Instance.prestigePause){
    		return;
    	}
    	
    	if(shouldInit){
    		shouldInit = false;
    		
    		if(fromEnemy != null && spriteRenderer != null){
    			spriteRenderer.sortingLayerName = fromEnemy.spriteRender0.sortingLayerName;
    		}
    	}
    
		spawnCounter += Time.deltaTime;
		
		// The payout runs once per activation, since initObject zeroes the counter and deactivates
		// the object.
		if(spawnCounter >= 2.5f){
    		//popup gold text
    		if(GameManager.Instance.settingsCombatTexts){
                GameObject newObj = UIManager.Instance.getPoolObject(UIManager.Instance.poolGoldText);
                   
                if(newObj != null){
                    UtilityMethods.MoveUiElementToWorldPosition(newObj.GetComponent<RectTransform>(), transform.position);
                    
                    Text poolText = newObj.GetComponent<Text>();
				
                    poolText.color = UIManager.colorYellow;
                    
                    if(isBoss == false){
                    	poolText.fontSize = 22;
                	}else{
                    	poolText.fontSize = 26;
                	}
                	
                    // The "0" format rounds to a whole number, so 12.6 shows as "+13" before
                    // convertNumberFormat.
                    poolText.text = "+" + UIManager.Instance.convertNumberFormat(coinAmt.ToString("0"));
                
                    newObj.SetActive(true);
                }
            }
		
			// Gold is credited whether or not combat texts or particles are enabled.
			GameManager.Instance.goldAmt += coinAmt;
		
			// Achievement 16 counts total gold collected.
			AchievementManager.Instance.listAch[16].currAmt += coinAmt;
			AchievementManager.Instance.checkIfAchComplete(16);
			
			if(GameManager.Instance.settingsParticleEffects){
                GameObject newObj = UIManager.Instance.getPoolObject(UIManager.Instance.poolChestDropParticles);
        
                if(newObj != null){
                    newObj.transform.position = transform.position;

                    ParticleSystem psComponent = newObj.GetComponent<ParticleSystem>();
                    newObj.SetActive(true);
                    psComponent.Play();
                }
			}
		
			SoundManager.Instance.playChest();
			
			initObject();
		}
	}
}
