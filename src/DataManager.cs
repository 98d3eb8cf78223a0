using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Loads and saves the game in PlayerPrefs (and the cloud account's data on the game server).
/// Saved: every public int, double, float, bool and string field of GameManager that is not
/// [System.NonSerialized] (key = field name), hero levels and the team, achievements and academia.
/// Stays across scenes; the copy in a reloaded IntroScene removes itself.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    static readonly Type[] savedTypes = { typeof(int), typeof(double), typeof(float), typeof(bool), typeof(string) };

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// After a login with the cloud account its save replaces the one in PlayerPrefs first; then the
    /// game scene loads and takes its values from PlayerPrefs.
    /// </summary>
    public void loadData()
    {
        if (LoginManager.Instance.loggedInForCloudLoad)
        {
            PlayFabClientAPI.GetUserData(new GetUserDataRequest(), OnGetUserDataSuccess, OnGetUserDataFailure);
        }
        else
        {
            IntroManager.Instance.startLoadingScene();
        }
    }

    private void OnGetUserDataSuccess(GetUserDataResult result)
    {
        foreach (KeyValuePair<string, string> pair in result.Data)
        {
            PlayerPrefs.SetString(pair.Key, pair.Value);
        }
        PlayerPrefs.Save();
        IntroManager.Instance.startLoadingScene();
    }

    private void OnGetUserDataFailure(PlayFabError error)
    {
        Debug.Log("could not load the cloud save: " + error.ToString());
        IntroManager.Instance.startLoadingScene();
    }

    public void saveData(bool toCloud)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        writeFields(data, "", GameManager.Instance);

        List<Hero> heroes = HeroManager.Instance.heroList;
        for (int i = 0; i < heroes.Count; i++)
        {
            data["hero" + i + "Level"] = heroes[i].level.ToString(CultureInfo.InvariantCulture);
        }
        // The team as indices into heroList, in team order; during a mini-game the player's own team
        // waits in its savedActiveHeroesList.
        List<Hero> team = TheUnderground.Instance.playingMiniGame ? TheUnderground.Instance.savedActiveHeroesList
            : PirateRaid.Instance.playingMiniGame ? PirateRaid.Instance.savedActiveHeroesList : GameManager.Instance.activeHeroes;
        data["heroTeam"] = string.Join(",", team.Select(h => heroes.IndexOf(h)));

        for (int i = 0; i < AchievementManager.Instance.listAch.Count; i++)
        {
            writeFields(data, "ach" + i, AchievementManager.Instance.listAch[i]);
        }
        for (int i = 0; i < AcademiaManager.Instance.listAcademia.Count; i++)
        {
            writeFields(data, "academia" + i, AcademiaManager.Instance.listAcademia[i]);
        }

        foreach (KeyValuePair<string, string> pair in data)
        {
            PlayerPrefs.SetString(pair.Key, pair.Value);
        }
        PlayerPrefs.Save();

        if (toCloud && LoginManager.Instance.isConnectedPlayfab)
        {
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data },
                result => Debug.Log("saved to the cloud"),
                error => Debug.Log("cloud save failed: " + error.ToString()));
        }
    }

    /// <summary>
    /// Sets gm's saved fields from PlayerPrefs; a field without a saved value keeps its initializer.
    /// </summary>
    public void loadGameValues(GameManager gm)
    {
        readFields("", gm);
    }

    /// <summary>
    /// Hero levels and the team, achievements and academia. A new game has hero1 at level 1 in the
    /// team.
    /// </summary>
    public void loadSceneValues()
    {
        List<Hero> heroes = HeroManager.Instance.heroList;
        for (int i = 0; i < heroes.Count; i++)
        {
            if (PlayerPrefs.HasKey("hero" + i + "Level"))
            {
                heroes[i].level = int.Parse(PlayerPrefs.GetString("hero" + i + "Level"), CultureInfo.InvariantCulture);
            }
        }

        string team = PlayerPrefs.GetString("heroTeam", null);
        if (team == null)
        {
            heroes[0].level = 1;
            team = "0";
        }
        GameManager.Instance.activeHeroes = new List<Hero>();
        foreach (Hero hero in heroes)
        {
            hero.isActiveHero = false;
        }
        foreach (string index in team.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            Hero hero = heroes[int.Parse(index, CultureInfo.InvariantCulture)];
            hero.isActiveHero = true;
            GameManager.Instance.activeHeroes.Add(hero);
        }

        for (int i = 0; i < AchievementManager.Instance.listAch.Count; i++)
        {
            readFields("ach" + i, AchievementManager.Instance.listAch[i]);
        }
        for (int i = 0; i < AcademiaManager.Instance.listAcademia.Count; i++)
        {
            readFields("academia" + i, AcademiaManager.Instance.listAcademia[i]);
        }
    }

    public void updatePlayfabDisplayName(string name)
    {
        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest { DisplayName = name };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request,
            result => Debug.Log("display name updated: " + result.DisplayName),
            error => Debug.Log("display name not updated: " + error.ToString()));
    }

    // The avatar url holds the commander's icon number.
    public void updatePlayfabAvatarUrl(string url)
    {
        UpdateAvatarUrlRequest request = new UpdateAvatarUrlRequest { ImageUrl = url };
        PlayFabClientAPI.UpdateAvatarUrl(request,
            result => Debug.Log("avatar url updated: " + url),
            error => Debug.Log("avatar url not updated: " + error.ToString()));
    }

    static IEnumerable<FieldInfo> savedFields(Type type)
    {
        return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && savedTypes.Contains(f.FieldType));
    }

    static void writeFields(Dictionary<string, string> data, string prefix, object source)
    {
        foreach (FieldInfo field in savedFields(source.GetType()))
        {
            data[prefix + field.Name] = Convert.ToString(field.GetValue(source), CultureInfo.InvariantCulture);
        }
    }

    static void readFields(string prefix, object target)
    {
        foreach (FieldInfo field in savedFields(target.GetType()))
        {
            if (PlayerPrefs.HasKey(prefix + field.Name))
            {
                field.SetValue(target, Convert.ChangeType(PlayerPrefs.GetString(prefix + field.Name), field.FieldType, CultureInfo.InvariantCulture));
            }
        }
    }
}
