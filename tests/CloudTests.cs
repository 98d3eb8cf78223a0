// Login, save and the cloud account (issue 7): CloudSavePanel and CloudLoadManager as a player uses
// them, on this device and on another one (a second save folder on the same game server).
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test sends command scripts to Play.Do and reads the returned text, LoginManager's flags and
/// the save folder's files; two Play objects over folders sharing one accounts file act as two
/// devices.
/// </summary>
public class CloudTests
{
    /// <summary>
    /// Accounts file in a save folder; copying it into a new folder lets a second device see the
    /// accounts made on the first.
    /// </summary>
    const string Accounts = "playfab-accounts.txt";
    const string Prefs = "playerprefs.txt";
    // The settings tab's cloud-save button opens the panel.
    const string Open = "click ButtonHeaderMenu#6\nclick InitSettingsPanel.cloudSaveButton\n";

    /// <summary>
    /// Reopens the panel from the settings tab, fills the create form, presses create and ends with
    /// a show, so the returned text holds the panel's state after the attempt, errors included.
    /// </summary>
    static string create(Play play, string email, string password)
    {
        return play.Do(Open + "type CloudSavePanel.createUserInput " + email + "\ntype CloudSavePanel.createPassInput " + password
            + "\nclick CloudSavePanel.clickedCreateButton\nshow CloudSavePanel");
    }

    static string load(Play play, string email, string password)
    {
        return play.Do(Open + "type CloudSavePanel.loadUserInput " + email + "\ntype CloudSavePanel.loadPassInput " + password
            + "\nclick CloudSavePanel.clickedLoadButton\nshow CloudSavePanel");
    }

    // Another device: its own save folder, the same game server (its accounts file).
    static Play otherDevice(string firstDir)
    {
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        // Only the accounts file is copied, so the second device has no local save or login of its
        // own.
        File.Copy(Path.Combine(firstDir, Accounts), Path.Combine(dir, Accounts));
        return new Play(dir: dir);
    }

    [Fact]
    public void CreatingACloudAccount()
    {
        using (Play play = new Play())
        {
            // E-mail 6 to 60 characters, password 6 to 16.
            Assert.Contains("(button disabled)", create(play, "a@b.c", "secret1"));
            Assert.Contains("(button disabled)", create(play, "rex@mail.com", "12345"));
            Assert.Contains("(button disabled)", create(play, "rex@mail.com", "12345678901234567"));
            // 12 and 7 characters, both inside the limits, so the account is made and the device
            // logged in.
            string o = create(play, "rex@mail.com", "secret1");
            Assert.Contains("loggedInPanel: shown", o);
            // The backslash-n in the expected text is the newline as the show output prints it,
            // escaped.
            Assert.Contains("loggedInCredentialsText: \"Email: rex@mail.com\\nPassword: secret1\"", o);
            Assert.True(LoginManager.Instance.isLoggedInCloud);

            play.Restart();
            Assert.True(LoginManager.Instance.isLoggedInCloud);
            Assert.Contains("loggedInPanel: shown", play.Do(Open + "show CloudSavePanel"));
            // The password is never stored on the device.
            Assert.DoesNotContain("secret1", File.ReadAllText(Path.Combine(play.dir, Prefs)));
        }
    }

    [Fact]
    public void EachCloudAccountErrorIsShown()
    {
        string dir;
        using (Play play = new Play())
        {
            // 'not-an-email' is 12 characters, inside the length limit, so only its form is
            // refused.
            Assert.Contains("invalidAccText: \"Invalid email address.\"", create(play, "not-an-email", "secret1"));
            Assert.False(LoginManager.Instance.isLoggedInCloud);
            Assert.Contains("invalidAccPanel: hidden", play.Do("click CloudSavePanel.closeInvalidCloudLogin\nshow CloudSavePanel"));
            Assert.Contains("Account not found.", load(play, "nobody@mail.com", "secret1"));
            // The steps run in this order because the 'already linked' case next needs an account
            // created on this device just before it.
            create(play, "rex@mail.com", "secret1");
            // A device already linked to one account cannot create a second, even under a new
            // address.
            Assert.Contains("Account has already been linked.", create(play, "rex2@mail.com", "secret2"));
            Assert.Contains("Invalid email or password.", load(play, "rex@mail.com", "wrong12"));
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
            dir = play.dir;
        }
        using (Play other = otherDevice(dir))
        {
            Assert.False(LoginManager.Instance.isLoggedInCloud);
            // The address in other letter case is refused as taken, and the device stays logged
            // out.
            Assert.Contains("Email address is not available.", create(other, "REX@mail.com", "secret1"));
            Assert.False(LoginManager.Instance.isLoggedInCloud);
        }
    }

    [Fact]
    public void ACloudAccountIsLoadedOnAnotherDevice()
    {
        string dir, id;
        int wave;
        using (Play play = new Play())
        {
            create(play, "rex@mail.com", "secret1");
            id = LoginManager.Instance.playFabID;
            // Closes the black background, then names the commander Rex so the save holds more
            // than the wave.
            play.Do("click UIManager.closeBlackBg\nclick CommanderMenu.clickedThis\ntype CommUpdateMenu.commNameField Rex\nclick CommUpdateMenu.clickedExitButton");
            // Plays to wave 3 or beyond so the saved wave differs from a fresh game's 1.
            play.Until(() => Play.gm.enemyWaveNum >= 3);
            wave = Play.gm.enemyWaveNum;
            dir = play.dir;
        }
        using (Play other = otherDevice(dir))
        {
            Assert.Equal(1, Play.gm.enemyWaveNum);
            load(other, "rex@mail.com", "secret1");
            // Waits for GameScene to be active with the wave past 1, the sign that the loaded game
            // is in place.
            other.Until(() => SceneManager.GetActiveScene().name == "GameScene" && Play.gm.enemyWaveNum > 1);
            Assert.Equal(wave, Play.gm.enemyWaveNum);
            Assert.Equal("Rex", Play.gm.commName);
            Assert.True(LoginManager.Instance.isLoggedInCloud);
            Assert.Contains("Email: rex@mail.com", other.Do(Open + "show CloudSavePanel"));

            // The next start on that device logs in to the loaded account with the device, which
            // the load linked to it, and keeps the loaded game; the password is not stored.
            other.Restart();
            Assert.Equal(wave, Play.gm.enemyWaveNum);
            Assert.True(LoginManager.Instance.isLoggedInCloud);
            Assert.Equal(id, LoginManager.Instance.playFabID);
            Assert.DoesNotContain("secret1", File.ReadAllText(Path.Combine(other.dir, Prefs)));
        }
    }

    [Fact]
    public void NotConnectedTheMiniGamesAndTheCloudPanelSaySo()
    {
        using (Play play = new Play(offline: true))
        {
            Assert.False(LoginManager.Instance.isConnectedPlayfab);
            Assert.True(LoginManager.Instance.gameIsLoaded);
            // Wave 1001 passes both mini-games' wave needs, so only the missing server can block
            // them.
            Play.gm.enemyWaveNum = Play.gm.statHighestWave = 1001;
            Assert.Contains("cantPlayText: \"Not Connected to Server\"", play.Do("click TheUnderground.clickedUIButton\nshow TheUnderground"));
            string o = play.Do("click UIManager.closeBlackBg\nclick PirateRaid.clickedUIButton\nshow PirateRaid");
            Assert.Contains("cantPlayText: \"Not Connected to Server\"", o);
            Assert.Contains("uiButtonTimer: \"N/A\"", o);
            Assert.Contains("playButton: hidden", o);
            // The not-connected page lies over the forms, and no logged-in page shows.
            o = play.Do("click UIManager.closeBlackBg\n" + Open + "show CloudSavePanel\ntype CloudSavePanel.loadUserInput rex@mail.com\nclick CloudSavePanel.clickedCreateButton");
            Assert.Contains("notConnectedPanel: shown", o);
            Assert.Contains("loggedInPanel: hidden", o);
            // The type and the click each report their target hidden under the not-connected page.
            Assert.Contains("(field hidden)", o);
            Assert.Contains("(button hidden)", o);
        }
    }
}
