/*
 * Drives the hero skins shop panel. Each time the panel is enabled, and whenever the skin
 * ownership flags in GameManager change, it hides buttons for skins already owned. It enables the
 * rare purchase only when at least 1500 gems are available. Buying the rare set spends the gems,
 * records ownership, selects rare skins and rebuilds every hero's unit; the next Update then
 * notices the changed flag and refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class HeroSkinsPanel : MonoBehaviour
{

    public GameObject rareButton;
    public GameObject epicButton;
    public GameObject epicButtonKong;

    bool savedRareSkins;
    bool savedEpicSkins;

    private void OnEnable()
    {
        updatePanel();
    }

    void updatePanel()
    {

        if (GameManager.Instance.iapRareSkins)
        {
            rareButton.SetActive(false);
        }

        // The Kong epic button is switched on here only on WebGL builds, and switched off below
        // once epic skins are owned.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            epicButtonKong.SetActive(true);
        }

        if (GameManager.Instance.iapEpicSkins)
        {
            epicButton.SetActive(false);
            epicButtonKong.SetActive(false);
        }

        if (GameManager.Instance.gemsAmt >= 1500) {
            rareButton.GetComponent<Button>().enabled = true;
            UIManager.Instance.changeButtonColorV2(rareButton, "green", false);
        } else
        {
            rareButton.GetComponent<Button>().enabled = false;
            UIManager.Instance.changeButtonColorV2(rareButton, "grey", false);
        }

        // These snapshots let Update detect a purchase; a change in gems alone does not trigger a
        // refresh.
        savedRareSkins = GameManager.Instance.iapRareSkins;
        savedEpicSkins = GameManager.Instance.iapEpicSkins;
    }

    public void clickedExitButton()
    {
        UIManager.Instance.heroSkinsPanel.SetActive(false);
    }

    public void clickedBuyRare()
    {
        GameManager.Instance.gemsAmt -= 1500;
        GameManager.Instance.iapRareSkins = true;

        GameManager.Instance.settingsRareSkins = true;
        GameManager.Instance.settingsEpicSkins = false;

        SoundManager.Instance.playReward();

        for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
        {
            HeroManager.Instance.heroList[i].setActualUnit();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (savedRareSkins != GameManager.Instance.iapRareSkins || savedEpicSkins != GameManager.Instance.iapEpicSkins)
        {
            updatePanel();
        }
    }
}
