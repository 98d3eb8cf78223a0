/*
 * Keeps a slider floating over one enemy that shows its current-to-max HP ratio and follows it
 * each frame. Once the enemy is gone, or has been dead for half a second, the bar parks at the
 * spot Start recorded and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour
{

    [Header("Automatically Set Attributes")]

    public Enemy thisEnemy;
    private Vector3 startPos;
    private float spawnCounter;

    private void Start()
    {
        GetComponent<Slider>().minValue = 0;
        GetComponent<Slider>().maxValue = 1;

        startPos = transform.position;
    }

    /// <summary>
    /// Resets the death timer and parks the bar at its recorded position. Once inactive, its Update
    /// no longer runs, so it stays hidden until something reactivates it.
    /// </summary>
    private void initObject()
    {
        spawnCounter = 0;
        transform.position = startPos;
        gameObject.SetActive(false);
    }

    private void Update()
    {

        if (thisEnemy == null)
        {
            initObject();
            return;
        }

        // A dead enemy keeps its empty bar for 0.5 s of summed frame time (about 30 frames at 60
        // fps) before the bar is hidden.
        if(thisEnemy.currHp <= 0) {
            spawnCounter += Time.deltaTime;
            if (spawnCounter >= 0.5f)
            {
                initObject();
                return;
            }
        }

        double tempRatio = thisEnemy.currHp / thisEnemy.maxHp;

        // HP may fall below zero, so the ratio is clamped to the slider's 0 minimum.
        if (tempRatio <= 0)
        {
            tempRatio = 0;
        }

        GetComponent<Slider>().value = (float)tempRatio;

        // The bar sits 1.3 units above regular foes, 1.85 above bosses in the underground
        // mini-game, 1.8 above type 1 bosses and 2.15 above other bosses.
        if (!thisEnemy.isBoss)
        {
            UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisEnemy.transform.position + new Vector3(0f, 1.3f, 0f));
        }
        else
        {
            if (TheUnderground.Instance.playingMiniGame)
            {
                UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisEnemy.transform.position + new Vector3(0f, 1.85f, 0f));
            }
            else
            {
                if (thisEnemy.type == 1)
                {
                    UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisEnemy.transform.position + new Vector3(0f, 1.8f, 0f));
                }
                else
                {
                    UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisEnemy.transform.position + new Vector3(0f, 2.15f, 0f));
                }
            }
        }
    }
}
