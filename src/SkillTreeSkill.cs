/*
 * Holds one skill's data, which the manager fills in, and keeps the skill's level badge in step
 * with it. Start finds the badge and icon by child order. updateSkill writes the level and shows
 * the badge once the skill can be bought or has levels. Update repeats this whenever this skill's
 * level or its prerequisite's level changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTreeSkill : MonoBehaviour {

    [Header("Manually Set Attributes")]
    public SkillTreeSkill previousSkill;

    [Header("Automatically Set Attributes")]
    public int level;
    public string title;
    public float amount;
    public string description;
    public string typeDesc;
    public Sprite iconSprite;
    public int maxLevel;

    private int savedThisSkillLevel;
    private int savedPrevSkillLevel;
    private bool savedIsSelected;
    
    private Image borderImage;
    private Image skillImage;

    private GameObject levelPanel;
    private Text levelText;

    // Use this for initialization
    void Start () {
        
        // Child order is required: child 0 is the icon Image, and child 1 is the level panel with
        // its Text as its first child. The sprite read here is what the manager shows when the
        // skill is selected.
        levelPanel = transform.GetChild(1).gameObject;
        levelText = levelPanel.transform.GetChild(0).gameObject.GetComponent<Text>();
        iconSprite = transform.GetChild(0).gameObject.GetComponent<Image>().sprite;

        updateSkill();
    }

    public void updateSkill() {
        levelText.text = level.ToString("n0");
        // The badge is hidden only for a level-0 skill whose prerequisite is another skill still
        // at level 0; roots, which point to themselves, always show it.
        if(level > 0) {
            levelPanel.SetActive(true);
        } else if(previousSkill == this || previousSkill.level > 0) {
            levelPanel.SetActive(true);
        } else
            levelPanel.SetActive(false);

        // Stored so Update calls updateSkill only when one of the two levels actually changes.
        savedThisSkillLevel = level;
        savedPrevSkillLevel = previousSkill.level;

    }

    // Update is called once per frame
    void Update () {
        // update the numbers based on player actions (ie. getting SPs and upgrading skills)
        if(level != savedThisSkillLevel || previousSkill.level != savedPrevSkillLevel) {
            updateSkill();
        }
        
    }
}
