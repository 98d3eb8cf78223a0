// Stand-in for the game server and its sign-in service (the PlayFab client API). Accounts are kept
// in Application.persistentDataPath/playfab-accounts.txt, beside the PlayerPrefs file. With the
// environment variable GAME_SERVER_OFFLINE=1 the server cannot be reached: every call fails with
// ConnectionError. Calls answer at once, before they return.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        ConnectionError,
        NotAuthenticated,
        AccountNotFound,
        InvalidEmailOrPassword,
        InvalidEmailAddress,
        EmailAddressNotAvailable,
        AccountAlreadyLinked,
        InvalidTitleId,
        InvalidUsername,
        UsernameNotAvailable
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public override string ToString()
        {
            return Error + ": " + ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string Id, Email, Password, Username, DisplayName, AvatarUrl;
            // The custom IDs (one a device) that log in to this account.
            public List<string> CustomIds = new List<string>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions json = new JsonSerializerOptions {
            IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        // The account of the last successful login.
        static string loggedInId;

        static string file
        {
            get { return Application.persistentDataPath + "/playfab-accounts.txt"; }
        }

        static List<Account> load()
        {
            return File.Exists(file) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file), json) : new List<Account>();
        }

        static void save(List<Account> accounts)
        {
            File.WriteAllText(file, JsonSerializer.Serialize(accounts, json));
        }

        static void fail(Action<PlayFabError> onError, PlayFabErrorCode code, string message)
        {
            onError(new PlayFabError { Error = code, ErrorMessage = message });
        }

        static bool offline(Action<PlayFabError> onError)
        {
            if (Environment.GetEnvironmentVariable("GAME_SERVER_OFFLINE") != "1")
                return false;
            fail(onError, PlayFabErrorCode.ConnectionError, "Cannot reach the game server");
            return true;
        }

        // Runs body with the logged-in account, or fails as the server does without a session.
        static void signedIn(Action<PlayFabError> onError, Action<List<Account>, Account> body)
        {
            if (offline(onError))
                return;
            List<Account> accounts = load();
            Account acc = accounts.Find(a => a.Id == loggedInId);
            if (acc == null)
                fail(onError, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            else
                body(accounts, acc);
        }

        static bool sameEmail(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        static void loggedIn(Account acc, Action<LoginResult> onSuccess)
        {
            loggedInId = acc.Id;
            onSuccess(new LoginResult { PlayFabId = acc.Id });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
        {
            if (offline(onError))
                return;
            List<Account> accounts = load();
            Account acc = accounts.Find(a => a.CustomIds.Contains(request.CustomId));
            if (acc == null)
            {
                if (!request.CreateAccount)
                {
                    fail(onError, PlayFabErrorCode.AccountNotFound, "User not found");
                    return;
                }
                acc = new Account { Id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), CustomIds = { request.CustomId } };
                accounts.Add(acc);
                save(accounts);
            }
            loggedIn(acc, onSuccess);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
        {
            if (offline(onError))
                return;
            // The request's TitleId is never read, so no login here fails with InvalidTitleId;
            // PlayFab rejects a login whose title ID names no title with that code.
            Account acc = load().Find(a => a.Email != null && sameEmail(a.Email, request.Email));
            if (acc == null)
                fail(onError, PlayFabErrorCode.AccountNotFound, "User not found");
            else if (acc.Password != request.Password)
                fail(onError, PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
            else
                loggedIn(acc, onSuccess);
        }

        // Links an e-mail, password and username to the logged-in account.
        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => {
                // Only the e-mail is checked: the username and password are stored as given, and
                // InvalidUsername and UsernameNotAvailable are never raised, while PlayFab rejects
                // a username outside 3 to 20 characters, a username already taken and a password
                // shorter than 6 characters.
                if (!Regex.IsMatch(request.Email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    fail(onError, PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid");
                else if (acc.Email != null)
                    fail(onError, PlayFabErrorCode.AccountAlreadyLinked, "This account already has a username and password");
                else if (accounts.Exists(a => a.Email != null && sameEmail(a.Email, request.Email)))
                    fail(onError, PlayFabErrorCode.EmailAddressNotAvailable, "Email address already exists");
                else
                {
                    acc.Email = request.Email;
                    acc.Password = request.Password;
                    acc.Username = request.Username;
                    save(accounts);
                    onSuccess(new AddUsernamePasswordResult { Username = request.Username });
                }
            });
        }

        // Links a custom ID to the logged-in account; with ForceLink it is taken from the account
        // that held it.
        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => {
                Account holder = accounts.Find(a => a.CustomIds.Contains(request.CustomId));
                if (holder != null && holder != acc && !request.ForceLink)
                    fail(onError, PlayFabErrorCode.AccountAlreadyLinked, "This custom ID is linked to another account");
                else
                {
                    holder?.CustomIds.Remove(request.CustomId);
                    acc.CustomIds.Add(request.CustomId);
                    save(accounts);
                    onSuccess(new LinkCustomIDResult());
                }
            });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => onSuccess(new GetTimeResult { Time = DateTime.UtcNow }));
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => {
                acc.DisplayName = request.DisplayName;
                save(accounts);
                onSuccess(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
            });
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => {
                acc.AvatarUrl = request.ImageUrl;
                save(accounts);
                onSuccess(new EmptyResponse());
            });
        }

        // Adds or replaces the given keys of the account's data.
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> onSuccess, Action<PlayFabError> onError)
        {
            signedIn(onError, (accounts, acc) => {
                foreach (KeyValuePair<string, string> pair in request.Data)
                    acc.Data[pair.Key] = pair.Value;
                save(accounts);
                onSuccess(new UpdateUserDataResult());
            });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> onSuccess, Action<PlayFabError> onError)
        {
            // PlayFab returns each value as a UserDataRecord holding its value, last update time
            // and permission, and can limit the result to requested keys; this stub always returns
            // a plain copy of every key as a string.
            signedIn(onError, (accounts, acc) => onSuccess(new GetUserDataResult { Data = new Dictionary<string, string>(acc.Data) }));
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginWithEmailAddressRequest
    {
        public string TitleId, Email, Password;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class AddUsernamePasswordRequest
    {
        public string Username, Email, Password;
    }

    public class AddUsernamePasswordResult
    {
        public string Username;
    }

    public class LinkCustomIDRequest
    {
        public string CustomId;
        public bool ForceLink;
    }

    public class LinkCustomIDResult { }

    public class GetTimeRequest { }

    public class GetTimeResult
    {
        // The server's clock, UTC.
        public DateTime Time;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdateAvatarUrlRequest
    {
        public string ImageUrl;
    }

    public class EmptyResponse { }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class GetUserDataRequest { }

    public class GetUserDataResult
    {
        public Dictionary<string, string> Data;
    }
}
