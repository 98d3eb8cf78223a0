/*
 * Keeps a slider above a hero that shows its share of maximum health. The bar follows the hero on
 * screen while it is the active hero and hides itself 1.5 seconds after health reaches zero. When
 * the hero stops being active, the bar is repositioned once and then left in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroHealthBar : MonoBehaviour
{

    [Header("Automatically Set Attributes")]
    public Hero thisHero;

    float waitToDelete;
    bool needToMoveBarWhenDeactive;

    // Start is called before the first frame update
    void Start()
    {
        // The slider works on a 0 to 1 fraction, which Update fills in each frame.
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
                // Counts time spent at zero health; at 1.5 seconds the bar's own object is
                // deactivated, which also stops this Update from running.
                waitToDelete += Time.deltaTime;
                if (waitToDelete >= 1.5f)
                {
                    gameObject.SetActive(false);
                }
            }

            // For example 30 of 120 health gives 0.25, and negative health is floored to 0 on the
            // next line.
            double barAmount = thisHero.currHp / thisHero.getActMaxHp(thisHero.baseDps);
            if (barAmount <= 0) barAmount = 0;
            GetComponent<Slider>().value = (float)barAmount;

            UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisHero.transform.position + new Vector3(0, 1.4f, 0));
        } else
        {
            if (needToMoveBarWhenDeactive)
            {
                UtilityMethods.MoveUiElementToWorldPosition(GetComponent<RectTransform>(), thisHero.transform.position + new Vector3(0, 1.4f, 0));
                needToMoveBarWhenDeactive = false;
            }
        }
    }
}
