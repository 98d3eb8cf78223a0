/*
 * Works like the health bar, but for mana: a 0 to 1 slider placed 1.275 units above the active
 * hero, just under the health bar's 1.4, and repositioned once after the hero stops being active.
 * It hides itself based on the hero's health, not its mana, 1.5 seconds after health hits zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroManaBar : MonoBehaviour
{

    [Header("Automatically Set Attributes")]
    public Hero thisHero;

    float waitToDelete;
    bool needToMoveBarWhenDeactive;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Slider>().minValue = 0;
        GetComponent<Slider>().maxValue = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (thisHero.isActiveHero)
        {
            needToMoveBarWhenDeactive = true;
            if (thisHero.currHp <= 0)
            {
                waitToDelete += Time.deltaTime;
                if (waitToDelete >= 1.5f)
                {
                    gameObject.SetActive(false);
                }
            }

            // Casting both operands to float gives a fractional ratio, so 40 of 160 mana gives
            // 0.25, and a result at or below zero is pinned to 0.
            float barAmount = (float)thisHero.currMana / (float)thisHero.getActMaxMana();
            if (barAmount <= 0) barAmount = 0;

            GetComponent<Slider>().value = barAmount;

            UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisHero.transform.position + new Vector3(0, 1.275f, 0));
        } else
        {
            if (needToMoveBarWhenDeactive)
            {
                UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisHero.transform.position + new Vector3(0, 1.275f, 0));
                needToMoveBarWhenDeactive = false;
            }
           
        }
    }
}
