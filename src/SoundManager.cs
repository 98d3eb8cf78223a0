/*
 * Plays one-shot sound effects through the AudioSource on the same GameObject. Each method skips
 * playback when GameManager's settingsSoundFx is off, and callers reach the component through the
 * static Instance set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; if more than one SoundManager exists, the last to wake is the one used.
    /// </summary>
    public static SoundManager Instance;

    public AudioClip death;
    public AudioClip reward;
    public AudioClip chest;
    public AudioClip coin;
    public AudioClip boss;
    public AudioClip prestige;
    public AudioClip spawn;
    public AudioClip skill1;
    public AudioClip skill2;
    public AudioClip normalHit;
    public AudioClip critHit;
    public AudioClip evilLaugh;
    public AudioClip swordDraw;

    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
		
	}

    public void playSwordDraw() {
        if(GameManager.Instance.settingsSoundFx) {
            // PlayOneShot's second argument scales volume relative to the source, so sword draw
            // (2) and death (3) play louder than the clips at 1, while boss (0.5) and spawn (0.35)
            // play quieter.
            this.GetComponent<AudioSource>().PlayOneShot(swordDraw, 2f);
        }
    }

    public void playDeath() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(death, 3f);
        }
    }

    public void playEvilLaugh() {
        if (GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(evilLaugh, 1f);
        }
    }

    public void playReward() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(reward, 1);
        }
    }

    public void playChest() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(chest, 1);
        }
    }

    public void playCoin() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(coin, 1);
        }
    }

    public void playBoss() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(boss, 0.5f);
        }
    }

    public void playPrestige() {
        if(GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(prestige, 1f);
        }
    }

    public void playSpawn() {
        if (GameManager.Instance.settingsSoundFx) {
            // Spawn uses the lowest scale in this class, 0.35.
            this.GetComponent<AudioSource>().PlayOneShot(spawn, 0.35f);
        }
    }

    public void playSkill1() {
        if (GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(skill1, 1f);
        }
    }
    
    public void playSkill2() {
        if (GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(skill2, 1f);
        }
    }

    /// <summary>
    /// PlayOneShot layers clips instead of cutting one another off, so frequent hits and crits can
    /// overlap on the same source.
    /// </summary>
    public void playHit() {
        if (GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(normalHit, 1f);
        }
    }
    public void playCrit() {
        if (GameManager.Instance.settingsSoundFx) {
            this.GetComponent<AudioSource>().PlayOneShot(critHit, 1f);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
