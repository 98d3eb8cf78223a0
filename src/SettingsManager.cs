/*
 * Mirrors GameManager's purchase and preference flags into the settings panel and lets each toggle
 * button flip one flag. Every click handler changes state on GameManager, MusicManager,
 * SoundManager or the heroes, then calls updateTable so the check images and purchase buttons
 * match. updateTable also records three purchase flags. Update compares those flags each frame and
 * redraws when one has changed, so a purchase flag set later outside this panel is still shown.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    // BUTTONS
    public GameObject gameSpeedIapButtonKong, gameSpeedIapButtonMobile;
    public GameObject gameSpeedCheck;
    public GameObject rareSkinsButton;
    public GameObject rareSkinsCheck;
    public GameObject epicSkinsButton;
    public GameObject epicSkinsCheck;
    public GameObject particlesCheck;
    public GameObject barsCheck;
    public GameObject textCheck;
    public GameObject scientificCheck;
    public GameObject soundCheck;    
    public GameObject musicCheck;

    // MEMORY
    private bool savedIap2xSpeed, savedRareSkins, savedEpicSkins;

    // Use this for initialization
    void Start()
    {
        // Both Start and OnEnable redraw, so the panel is correct on first load and on every
        // reopen.
        updateTable();
    }

    void OnEnable()
    {
        updateTable();
    }

    public void updateTable()
    {
        // GAME SPEED
        if (GameManager.Instance.iap2xGameSpeed || GameManager.Instance.iap2xGameSpeedTemp)
        {
            // Either purchase flag, permanent or temp, hides both buy buttons. Otherwise exactly
            // one is shown, chosen by whether the build runs as WebGL.
            gameSpeedIapButtonKong.SetActive(false);
            gameSpeedIapButtonMobile.SetActive(false);
        }
        else
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameSpeedIapButtonKong.SetActive(true);
                gameSpeedIapButtonMobile.SetActive(false);
            }
            else
            {
                gameSpeedIapButtonKong.SetActive(false);
                gameSpeedIapButtonMobile.SetActive(true);
            }
        }
        // The check reflects the settings2xGameSpeed preference, which updateTable draws
        // regardless of the purchase flags above.
        if (GameManager.Instance.settings2xGameSpeed == true)
        {
            gameSpeedCheck.SetActive(true);
        }
        else
        {
            gameSpeedCheck.SetActive(false);
        }

        // RARE SKINS
        if (GameManager.Instance.iapRareSkins == true)
        {
            // Skin purchase buttons disappear once the matching iap flag is set; the preference
            // checks below are drawn independently of them.
            rareSkinsButton.SetActive(false);
        }
        else
        {
            rareSkinsButton.SetActive(true);
        }

        // EPIC SKINS
        if (GameManager.Instance.iapEpicSkins == true)
        {
            epicSkinsButton.SetActive(false);
        }
        else
        {
            epicSkinsButton.SetActive(true);
        }

        // RARE SKINS
        if (GameManager.Instance.settingsRareSkins == true)
        {
            rareSkinsCheck.SetActive(true);
        }
        else
        {
            rareSkinsCheck.SetActive(false);
        }

        // EPIC SKINS
        if (GameManager.Instance.settingsEpicSkins == true)
        {
            epicSkinsCheck.SetActive(true);
        }
        else
        {
            epicSkinsCheck.SetActive(false);
        }

        // PARTICLES
        if (GameManager.Instance.settingsParticleEffects == true)
        {
            particlesCheck.SetActive(true);
        }
        else
        {
            particlesCheck.SetActive(false);
        }

        // LIFE BARS
        if (GameManager.Instance.settingsHpManaBars == true)
        {
            barsCheck.SetActive(true);
        }
        else
        {
            barsCheck.SetActive(false);
        }

        // TEXT
        if (GameManager.Instance.settingsCombatTexts == true)
        {
            textCheck.SetActive(true);
        }
        else
        {
            textCheck.SetActive(false);
        }

        // SCIENTIFIC NOTATION
        if (GameManager.Instance.settingScientificNotation == true)
        {
            scientificCheck.SetActive(true);
        }
        else
        {
            scientificCheck.SetActive(false);
        }

        // SOUND
        if (GameManager.Instance.settingsSoundFx == true)
        {
            soundCheck.SetActive(true);
        }
        else
        {
            soundCheck.SetActive(false);
        }

        // MUSIC
        if (GameManager.Instance.settingsBgMusic == true)
        {
            musicCheck.SetActive(true);
            // With music on, the label names the song at index settingsOnSongNum in
            // MusicManager.listNames, so that index must stay within the list.
            MusicManager.Instance.songNameText.text = "Currently playing:\n" + MusicManager.Instance.listNames[GameManager.Instance.settingsOnSongNum];
        }
        else
        {
            musicCheck.SetActive(false);
            MusicManager.Instance.songNameText.text = "Currently playing:\nNothing...";
        }

        // MEMORY
        savedIap2xSpeed = GameManager.Instance.iap2xGameSpeed;
        // Snapshot for Update's change test. The temp game speed flag is not recorded, so a change
        // to that flag alone does not trigger a redraw.
        savedRareSkins = GameManager.Instance.iapRareSkins;
        savedEpicSkins = GameManager.Instance.iapEpicSkins;
    }

    public void clicked2xIap()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // The buy path depends on the platform: WebGL goes to IAPManagerKong, and other
            // platforms pass a fixed product id to IAPManagerMobile. updateTable runs right away;
            // if the purchase flag is set later, Update's comparison redraws then.
            IAPManagerKong.Instance.buy2xGameSpeed();
        }
        else
        {
            IAPManagerMobile.Instance.clickedBuyProductButton("idlehd.2xspeed");
        }
        updateTable();
    }

    public void clickedPreviewButton()
    {
        // Opens UIManager's skins panel without changing any setting.
        UIManager.Instance.heroSkinsPanel.SetActive(true);
    }

    public void clickedSettingGameSpeed()
    {
        // This and each toggle handler below invert one GameManager flag, then redraw.
        if (GameManager.Instance.settings2xGameSpeed == true)
        {
            GameManager.Instance.settings2xGameSpeed = false;
        }
        else
        {
            GameManager.Instance.settings2xGameSpeed = true;
        }
        updateTable();
    }

    public void clickedRareSkins()
    {
        if (GameManager.Instance.settingsRareSkins == true)
        {
            GameManager.Instance.settingsRareSkins = false;
        }
        else
        {
            // Rare and epic skins are exclusive: turning rare on clears epic, while turning rare
            // off leaves both off.
            GameManager.Instance.settingsRareSkins = true;
            GameManager.Instance.settingsEpicSkins = false;
        }
        for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
        {
            // setActualUnit runs on every hero in HeroManager.heroList after the flags change, so
            // each hero sees the new values at once.
            HeroManager.Instance.heroList[i].setActualUnit();
        }
        updateTable();
    }

    public void clickedEpicSkins()
    {
        if (GameManager.Instance.settingsEpicSkins == true)
        {
            GameManager.Instance.settingsEpicSkins = false;
        }
        else
        {
            // Applies the same exclusivity from the epic side.
            GameManager.Instance.settingsEpicSkins = true;
            GameManager.Instance.settingsRareSkins = false;
        }
        for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
        {
            HeroManager.Instance.heroList[i].setActualUnit();
        }
        updateTable();
    }

    public void clickedFarm()
    {
        // isFarmingWave has no check image in updateTable, so the redraw here refreshes only the
        // other entries.
        if (GameManager.Instance.isFarmingWave)
        {
            GameManager.Instance.isFarmingWave = false;
        }
        else
        {
            GameManager.Instance.isFarmingWave = true;
        }
        updateTable();
    }

    public void clickedSettingParticleEffects()
    {
        if (GameManager.Instance.settingsParticleEffects == true)
        {
            GameManager.Instance.settingsParticleEffects = false;
        }
        else
        {
            GameManager.Instance.settingsParticleEffects = true;
        }
        updateTable();
    }

    public void clickedHpManaBars()
    {
        if (GameManager.Instance.settingsHpManaBars == true)
        {
            GameManager.Instance.settingsHpManaBars = false;
        }
        else
        {
            GameManager.Instance.settingsHpManaBars = true;
        }
        updateTable();
    }

    public void clickedSettingCombatTexts()
    {
        if (GameManager.Instance.settingsCombatTexts == true)
        {
            GameManager.Instance.settingsCombatTexts = false;
        }
        else
        {
            GameManager.Instance.settingsCombatTexts = true;
        }
        updateTable();
    }

    public void clickedSettingScientific()
    {
        if (GameManager.Instance.settingScientificNotation == true)
        {
            GameManager.Instance.settingScientificNotation = false;
        }
        else
        {
            GameManager.Instance.settingScientificNotation = true;
        }
        updateTable();
    }

    public void clickedSettingBgMusic()
    {
        if (GameManager.Instance.settingsBgMusic == true)
        {
            GameManager.Instance.settingsBgMusic = false;
            // Turning music off disables MusicManager's AudioSource component. Turning it back on
            // re-enables the component and calls playMusic.
            MusicManager.Instance.GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GameManager.Instance.settingsBgMusic = true;
            MusicManager.Instance.GetComponent<AudioSource>().enabled = true;
            MusicManager.Instance.playMusic();
        }
        updateTable();
    }

    public void clickedSettingSoundFx()
    {
        if (GameManager.Instance.settingsSoundFx == true)
        {
            GameManager.Instance.settingsSoundFx = false;
            // Sound effects are muted the same way through SoundManager's AudioSource, with
            // nothing to restart when they are turned back on.
            SoundManager.Instance.GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GameManager.Instance.settingsSoundFx = true;
            SoundManager.Instance.GetComponent<AudioSource>().enabled = true;
        }
        updateTable();
    }

    public void clickedNextMusicButton()
    {
        // Skipping a track also turns music on. The source is enabled and getNextSong advances
        // before playMusic, then updateTable prints the new song name.
        GameManager.Instance.settingsBgMusic = true;
        MusicManager.Instance.GetComponent<AudioSource>().enabled = true;
        MusicManager.Instance.getNextSong();
        MusicManager.Instance.playMusic();
        updateTable();
    }    

    // Update is called once per frame
    void Update()
    {
        // Redraws only when a purchase flag differs from the snapshot. updateTable retakes the
        // snapshot, so each change causes one redraw.
        if (savedIap2xSpeed != GameManager.Instance.iap2xGameSpeed || savedRareSkins != GameManager.Instance.iapRareSkins || savedEpicSkins != GameManager.Instance.iapEpicSkins)
        {
            updateTable();
        }
    }
}
