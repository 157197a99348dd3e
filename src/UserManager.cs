/*
 * Drives the login, registration, password-reset and account screens, and wraps Combu calls for
 * friends, leaderboards, achievements, mail, news and custom data. Initialize keeps one instance
 * as LocalGame.userManager across scene loads and destroys any later copy. Start fills the login
 * fields from PlayerPrefs and, when auto-login is on and credentials are stored, waits for Combu
 * to initialize before calling UserLogin. Update polls authentication every frame; the first
 * authenticated frame saves credentials, loads player data and starts the game, and
 * startGameTriggered stops it from repeating. Combu requests are asynchronous, so results arrive
 * in callbacks that write UI text or complete a TaskCompletionSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Combu;
using DG.Tweening;
using SolvoNix;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using User = Combu.User;

public class UserManager : SocialManagerScene
{
    [Header("Automatic Login")]
    public bool useAutoLogin = true;

    /// <summary>
    /// When set, StartGame only hides the pre-login panel and stays in the current scene, unless
    /// loadSceneLoading is also true.
    /// </summary>
    [SerializeField, Header("Developer Mode")] private bool developerMode = false;

    public GameObject autoLoginPanel;
    public Toggle AutoLoginToggle;
    public TextMeshProUGUI autoLoginName;
    public Button _LoginButton;

    [Header("Pre-Login Screens")] [Header("GUI Elements")]
    public GameObject findingServerPanel;
    public GameObject preLoginPanel;
    public GameObject privacyPolicyButton;

    [Header("Login Screen")]
    public GameObject loginPanel;

    [Header("Register Screen")]
    public GameObject registerPanel;
    public InputField registerUsername;
    public InputField registerPassword;
    public InputField confirmPassword;
    public InputField registerEmail;
    [SerializeField] private Text registerStatusText;

    /// <summary>
    /// Read-only access to the registration status label.
    /// </summary>
    public Text RegisterStatusText => registerStatusText;

    [Header("Player Account")] public GameObject accountPanel;
    public InputField AccountUsername;
    public InputField AccountScreenname;
    public InputField AccountPassword;
    public InputField AccountPasswordConfirm;
    public Text AccountPasswordInfo;
    public InputField AccountEmail;
    public Button updateUserButton;
    public Button newAccountButton;
    public Text textNews;
    public Text textCustom;
    public InputField customKey;
    public InputField customValue;
    public Text customError;
    public Text textContacts;
    public InputField contactUsername;
    public Text contactError;

    [Header("Leaderboard Screen")]
    public string leaderboardId;
    public GameObject loadingText;
    public LeaderboardFields leaderboardFields;
    public Text textLeaderboardScores;
    public InputField leaderboardScore;
    public Text leaderboardError;
    public GameObject leaderboardEntryContainer;
    public GameObject LeaderboardEntryStamp;

    /// <summary>
    /// Count of scores requested per load. It also divides the container parent's height to size
    /// each row: a 700-unit parent with 7 rows gives 100-unit rows.
    /// </summary>
    [Range(5, 50)] public int RowsToDisplay = 7;
    /// <summary>
    /// Entries whose index is below this value get the top marker. Only indices 0 to 2 can receive
    /// a place sprite; any higher highlighted index only turns its rank text white.
    /// </summary>
    [Range(0, 10)] public int topScoresToHighlight = 3;

    public Sprite firstPlaceIcon;
    public Sprite secondPlaceIcon;
    public Sprite thirdPlaceIcon;

    [Header("Achievements")] public Text textAchievements;
    public InputField achievementId;
    public InputField achievementProgress;
    public Text achievementError;

    [Header("Mail")] public Text textMail;
    public InputField mailRecipient;
    public InputField mailSubject;
    public InputField mailMessage;
    public Text mailError;

    [Header("Forgot Password")] public GameObject ResetPasswordPanel;
    public InputField ChangePasswordUsername;

    public InputField NewPassword;
    public InputField Code;
    public GameObject RequestCodeButton;
    public GameObject ChangePasswordButton;

    [Header("Misc Stuff")]
    public int menuSceneIndex = 4;
    /// <summary>
    /// Set by StartGame and cleared by ListenForPlayerLoginScene. Update uses it to choose between
    /// Combu's authenticated flag and the inherited UserAuthenticated flag.
    /// </summary>
    public bool startingEngines { get; set; }
    /// <summary>
    /// Latch that lets InitiateGameStartup run once per login; ListenForPlayerLoginScene resets it.
    /// </summary>
    public bool startGameTriggered { get; set; }
    public bool loadSceneLoading { get; set; }

    [HideInInspector]
    public bool isLogoutPending = false;

    /// <summary>
    /// Passed to User.Exists by DoesUserExist, together with the user name.
    /// </summary>
    public string emailAddress;

    /// <summary>
    /// Raised when LoadLeaderboardsScores finishes, including when no rows were added; Initialize
    /// hooks it to hide loadingText.
    /// </summary>
    [HideInInspector] public UnityEvent
        eventLeaderboardLoaded = new UnityEvent();
    /// <summary>
    /// Raised by LogOutPlayer so that player data is saved before logging out.
    /// </summary>
    [HideInInspector] public UnityEvent eventSavePlayerInfo = new UnityEvent();
    
    private void Awake()
    {
        Initialize();
    }
    private void Initialize()
    {
        // The first instance registers itself globally and survives scene loads. A later copy
        // destroys its own GameObject, but Destroy is deferred to the end of the frame, so the
        // rest of Initialize still runs on that copy.
        if (!LocalGame.userManager)
        {
            LocalGame.userManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        
        // turn off mobile screen dimming
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Hides the loading indicator each time a leaderboard load completes.
        eventLeaderboardLoaded.AddListener(OnEventLeaderboardLoaded);
    }
    // Start is called before the first frame update
    void Start()
    {
        GameEvents.eventUserLoggedIn.AddListener(OnEventUserLoggedIn);
        GameEvents.eventShowAccountScreen.AddListener(ShowMyAccount);
        eventSavePlayerInfo.AddListener(OnEventSavePlayerInfo);
        // PlayerAuth holds the stored password. InitiateGameStartup writes it only while
        // auto-login is on and otherwise stores an empty string.
        LoginUsername.text = PlayerPrefs.GetString("PlayerName");
        LoginPassword.text = PlayerPrefs.GetString("PlayerAuth");
        // An unset key reads as an empty string and is mapped to "false", because
        // Convert.ToBoolean throws on an empty string. Values written from bool.ToString are
        // "True" or "False", which it parses.
        var useAutologinPref = PlayerPrefs.GetString("UseAutoLogin") != "" ? PlayerPrefs.GetString("UseAutoLogin") : "false";
        AutoLoginToggle.isOn = Convert.ToBoolean(useAutologinPref);
        // The auto-login check runs one frame later, inside the coroutine.
        StartCoroutine(ListenForPlayerLoginScene());
    }
    
    /// <summary>
    /// The listener stays on the button's event until UnregisterForMyAccountScreenEvent removes it.
    /// This matters because this object outlives scene changes.
    /// </summary>
    public void RegisterForMyAccountScreenEvent(MyAccountButton myAccountButton)
    {
        myAccountButton.EventOnAccountButtonClick.AddListener(OnEventAccountButtonClick);
    }
    public void UnregisterForMyAccountScreenEvent(MyAccountButton myAccountButton)
    {
        myAccountButton.EventOnAccountButtonClick.RemoveListener(OnEventAccountButtonClick);
    }
    /// <summary>
    /// Only opens the panel; unlike ShowMyAccount, it does not repopulate the fields.
    /// </summary>
    private void OnEventAccountButtonClick()
    {
        accountPanel.SetActive(true);
    }

    /// <summary>
    /// A leaderboard screen can supply its own row container. ClearLeaderboardScores and
    /// LoadLeaderboardsScores act on whichever container was set last.
    /// </summary>
    public void SetLeaderboardEntryContainer(GameObject containerObject)
    {
        leaderboardEntryContainer = containerObject;
    }
    
    public override void OnEnable() {
        base.OnEnable();
    }
    
    private void Update() {
        // Startup fires at most once per latch reset. Before StartGame, Combu's local user flag is
        // checked; once startingEngines is set, the inherited UserAuthenticated flag from
        // eventUserLoggedIn is checked instead.
        if ( ((CombuManager.localUser.authenticated && !startingEngines) ||
            UserAuthenticated && startingEngines) && !startGameTriggered) {
                
            InitiateGameStartup();
        }
        else if( !loginPanel.activeSelf && !registerPanel.activeSelf && 
           string.IsNullOrEmpty(autoLoginName.text) && 
           !CombuManager.localUser.authenticated) {
            // Reached only when no login or register panel is open, no auto-login name is shown
            // and no user is authenticated. In that case the argument is always true.
            ShowFindingServerPanel(
                !CombuManager.localUser.authenticated);            
        }
        
        if (CombuManager.localUser.authenticated)
        {
            // Registered users see the update button and guests see the new-account button. The
            // second button copies the inverse of the first, so exactly one is shown.
            updateUserButton.gameObject.SetActive(CombuManager.localUser != null && CombuManager.localUser.userName.ToLower() != "guest");
            newAccountButton.gameObject.SetActive(!updateUserButton.gameObject.activeSelf);
        }
    }
    
    private void OnEventUserLoggedIn(bool value)
    {
        // Stores the login result that the startingEngines branch of Update reads.
        UserAuthenticated = value;
    }
    private void OnEventSavePlayerInfo()
    {
        LocalGame.playerManager.playerInfo.SavePlayerData();
    }
    
    public IEnumerator ListenForPlayerLoginScene()
    {
        // Clears both latches so a new login can trigger InitiateGameStartup again, then waits one
        // frame before reading the fields that Start filled.
        startingEngines = false;
        startGameTriggered = false; 
        yield return null;
        
        // Auto-login needs a non-blank name, a non-blank password and the toggle on. Setting
        // autoLoginName also stops Update from showing the finding-server panel.
        if (LoginUsername.text.Trim().Length > 0&&
             LoginPassword.text.Trim().Length > 0 &&
            AutoLoginToggle.isOn) 
        {
            autoLoginName.text = LoginUsername.text;
            StartCoroutine(PollAutoLogin());
        }
    }

    private IEnumerator PollAutoLogin()
    {
        // Hides the pre-login choices. The do-while yields at least one frame, then keeps yielding
        // until CombuManager reports it is initialized, and only then calls UserLogin.
        preLoginPanel.SetActive(false);
        do
        {
            yield return null;
        } while (!CombuManager.isInitialized);
        UserLogin();
    }
    
    void InitiateGameStartup()
    {
        // The latch is set first so the next Update cannot call this again.
        startGameTriggered = true;
        // Guest logins are not remembered. For other users the name is saved, and the password is
        // saved only when auto-login is on; otherwise it is cleared.
        if (CombuManager.localUser.userName.ToLower() != "guest")
        {
            PlayerPrefs.SetString("PlayerName", LoginUsername.text);
            PlayerPrefs.SetString("PlayerAuth", AutoLoginToggle.isOn ? LoginPassword.text : "");
        }

        // Player data is loaded before StartGame switches scenes.
        LocalGame.playerManager.playerInfo.LoadPlayerData();
        StartGame();
    }

    public void OnLogoutButtonDown()
    {
        StartCoroutine(LogOutPlayer());
    }

    public IEnumerator LogOutPlayer(bool registerNewPlayer = false)
    {
        // Shows a question dialog, then polls once per frame while QuestionResponse is negative
        // (still unanswered). Only a response of 1 proceeds to logout; any other answer just ends
        // the coroutine.
        var d = MessageDialogManager.Instance.NewMessageDialog(
            LocalizationManager.Instance.GetLocalizedText("attention", true).ToUpper(),
            LocalizationManager.Instance.GetLocalizedText("msg_logout", true), MessageDialog.DialogTypes.Question);

        while (d.QuestionResponse < 0)
        {
            yield return null;
        }

        if (d.QuestionResponse == 1)
        {
            LocalGame.userManager.eventSavePlayerInfo.Invoke();
            // Waits 0.335 s in real time after the save request. Because it uses real time,
            // Time.timeScale cannot stall it. After the wait, auto-login and the stored password
            // are cleared and UserLogout destroys this object.
            yield return new WaitForSecondsRealtime(.335f);
            
            // Stored as "False", so the next Start sets the toggle off.
            PlayerPrefs.SetString("UseAutoLogin", false.ToString());
            PlayerPrefs.SetString("PlayerAuth", "");
            UserLogout();
        }
    }

    /// <summary>
    /// Wraps Combu's callback in a Task. Awaiting callers resume with true on success, or with
    /// false after an error dialog has been shown.
    /// </summary>
    public Task<bool> ChangeUserPassword(string newPassword)
    {
        var result = new TaskCompletionSource<bool>();
        CombuManager.localUser.ChangePassword(newPassword, delegate (bool success, string error) {
                if(success) {
                    result.SetResult(true);                                                
                } else {
                    result.SetResult(false);
                    MessageDialogManager.Instance.NewMessageDialog("ERROR!", $"The password for your account could not be updated!\n\nDETAILS: {error}");
                } 
             });

        return result.Task;

    }
    public void UpdatePlayerAccountInfo() 
    {
        // A password change is sent only when the new password is non-empty and matches its
        // confirmation. A mismatch aborts the whole update. When both fields are empty, execution
        // falls through and only the name, screen name and email are updated.
        if(!string.IsNullOrEmpty(LocalGame.userManager.AccountPassword.text.Trim()) &&
            LocalGame.userManager.AccountPassword.text.Trim() == LocalGame.userManager.AccountPasswordConfirm.text.Trim()) 
        {
            var newPass = LocalGame.userManager.AccountPassword.text.Trim();
            
            // This request and the profile Update below are sent without waiting for each other,
            // so each reports its own dialog.
            CombuManager.localUser.ChangePassword(newPass, delegate (bool success, string error) {
                if(!success) {
                    MessageDialogManager.Instance.NewMessageDialog("ERROR!", $"The password for your account could not be updated!\n\nDETAILS: {error}");
                }
            });
            
        } 
        else 
        {
            if(LocalGame.userManager.AccountPassword.text.Trim() != LocalGame.userManager.AccountPasswordConfirm.text.Trim()){
                MessageDialogManager.Instance.NewMessageDialog("Notice!", $"The passwords do not match, please try again.");
                return;
            }
        }

        CombuManager.localUser.userName = LocalGame.userManager.AccountUsername.text;
        // The chained assignment writes the same screen name into both Combu's custom data and the
        // local player info.
        CombuManager.localUser.customData["screenName"] = LocalGame.playerManager.playerInfo.screenName = LocalGame.userManager.AccountScreenname.text;
        CombuManager.localUser.email = LocalGame.userManager.AccountEmail.text;
        CombuManager.localUser.Update(delegate (bool success, string error) {
            if(success) {
                MessageDialogManager.Instance.NewMessageDialog("SUCCESS!", $"Account '{CombuManager.localUser.userName}' has been updated.");
            } 
            else {
                MessageDialogManager.Instance.NewMessageDialog("ERROR!", $"There was an issue with updating your account.\n\nDETAILS: {error}");
            }
        });
    }

    public void OnResetPasswordButtonDown()
    {
        ResetPasswordPanel.SetActive(true);
        // Prefills the reset form with whatever name is in the login field.
        ChangePasswordUsername.text = LoginUsername.text;
    }
    
    /// <summary>
    /// Resolves with whether Combu reports that the user exists, looked up by userName together
    /// with the emailAddress field.
    /// </summary>
    public Task<bool> DoesUserExist(string userName, string passWord)
    {
        var result = new TaskCompletionSource<bool>();
        User.Exists(userName, emailAddress,
            (userExists, err) =>
            {
                if (userExists)
                {
                    result.SetResult(true);
                }
                else
                {
                    result.SetResult(false);
                }
            });

        return result.Task;
    }
    public void SetAutoToggle() 
    {
        // Stored as "True" or "False", the form that Start converts back with Convert.ToBoolean.
        PlayerPrefs.SetString("UseAutoLogin", AutoLoginToggle.isOn.ToString());
    }

    public void StartGame()
    {
        // Once set, Update switches its authentication check to UserAuthenticated.
        startingEngines = true;
        // In developer mode, unless loadSceneLoading is set, the current scene stays and only the
        // pre-login panel is hidden. Otherwise the menu scene loads and every user screen is
        // hidden.
        if (developerMode && !loadSceneLoading)
        {
            preLoginPanel.SetActive(false);
            return;
        }
        
        SceneLoader.instance.LoadSceneByIndex(menuSceneIndex);
        HideUserScreens();
    }
    
    public void HideUserScreens()
    {
        preLoginPanel.SetActive(false);
        loginPanel.SetActive(false);
        registerPanel.SetActive(false);
        ResetPasswordPanel.SetActive(false);
        accountPanel.SetActive(false); 
        privacyPolicyButton.SetActive(false);
    }
    public void ShowFindingServerPanel(bool value)
    {
        findingServerPanel.SetActive(value);
    }    
    public void ShowPreLogin(bool value)
    {
        // Showing the login form (false) logs out first. UserLogout destroys this object, but the
        // panel toggles below still run because Destroy is deferred to the end of the frame.
        if(!value) 
        {
            UserLogout();    
        }
        loginPanel.SetActive(!value);
        preLoginPanel.SetActive(value);
        privacyPolicyButton.SetActive(true);
    }
    public void ShowUserLogin()
    {
        // Leaves the reset-password flow on screen while its panel is open.
        if (ChangingPassword())
            return;

        preLoginPanel.SetActive(false);
        registerPanel.SetActive(false);
        loginPanel.SetActive(true);
        privacyPolicyButton.SetActive(true);
    }
    public void ShowUserRegistration()
    {
        loginPanel.SetActive(false);
        preLoginPanel.SetActive(false);
        registerPanel.SetActive(true);
        privacyPolicyButton.SetActive(true);
    }

    public void ShowMyAccount()
    {
        accountPanel.SetActive(true);
        GetComponentInChildren<PopulateAccountInfo>().Populate();
        privacyPolicyButton.SetActive(true);
    }

    public void RequestCode()
    {
        // An empty name returns silently. On success the form switches to its second step: the
        // code and new-password fields and the change button are shown, and the name field and
        // request button are hidden. On failure, Combu's message is shown in an alert.
        if(string.IsNullOrEmpty(ChangePasswordUsername.text)) return;
            
        User.ResetPassword(ChangePasswordUsername.text, delegate(bool success, string text)
        {
            if (success)
            {
                NewPassword.gameObject.SetActive(true);
                NewPassword.GetComponent<InputField>().interactable = true;
                ChangePasswordUsername.gameObject.SetActive(false);
                Code.gameObject.SetActive(true);
                RequestCodeButton.SetActive(false);
                ChangePasswordButton.SetActive(true);
                return;
            }

            MessageDialogManager.Instance.NewMessageDialog("Attention", text, MessageDialog.DialogTypes.Alert);
        });
    }

    public void ChangePassword()
    {
        User.ChangePassword(0, ChangePasswordUsername.text, Code.text, NewPassword.text,
            delegate(bool success, string text)
            {
                // On success the form returns to its first step for next time, the login panel
                // opens, and the new password is copied into the login field so the user can log
                // in directly.
                if (success)
                {
                    loginPanel.SetActive(true);
                    ResetPasswordPanel.SetActive(false);
                    NewPassword.gameObject.SetActive(false);
                    ChangePasswordUsername.gameObject.SetActive(true);
                    Code.gameObject.SetActive(false);
                    RequestCodeButton.SetActive(true);
                    ChangePasswordButton.SetActive(false);
                    LoginStatusText.text =
                        LocalizationManager.Instance.GetLocalizedText("hint_passwordResetComplete", true);
                    LoginPassword.text = NewPassword.text;
                    return;
                }

                MessageDialogManager.Instance.NewMessageDialog("Attention", text, MessageDialog.DialogTypes.Alert);
            }
        );
    }

    public bool ChangingPassword()
    {
        if (ResetPasswordPanel.activeSelf)
        {
            return true;
        }

        return false;
    }
    public void UserRegister()
    {
        var user = new User();
        // Only the first missing field is reported, checked in the order user name, password or
        // confirmation, then email. Empty strings count as missing; whitespace-only strings do
        // not.
        if (string.IsNullOrEmpty(registerUsername.text) ||
            string.IsNullOrEmpty(registerPassword.text) ||
            string.IsNullOrEmpty(confirmPassword.text) || 
            string.IsNullOrEmpty(registerEmail.text))
        {
            
            if (string.IsNullOrEmpty(registerUsername.text))
            {
                registerStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_registerNoUser", true);
            }
            else if (string.IsNullOrEmpty(registerPassword.text) || string.IsNullOrEmpty(confirmPassword.text))
            {
                registerStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_registerNoPass", true);
            }
            else if (string.IsNullOrEmpty(registerEmail.text))
            {
                registerStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_registerBadEmail", true);
            }
            return;
        }

        // Mismatched passwords are checked only after every field is present.
        if (registerPassword.text != confirmPassword.text)
        {
            registerStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_userBadPass", true);
            return;
        }

        user.userName = registerUsername.text;
        user.password = registerPassword.text;
        user.email = registerEmail.text;

        // The progress hint stays until the callback clears it.
        registerStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_registerCreatingAccount", true);
        user.Update(delegate(bool success, string error)
        {
            registerStatusText.text = "";
            if (success)
            {
                registerUsername.text = "";
                registerPassword.text = "";

                registerStatusText.text =
                    LocalizationManager.Instance.GetLocalizedText("hint_registerAccountCreated", true);
                // On success the new credentials are copied into the login form and isNewUser is
                // set. No login is performed here; the user is returned to the login panel.
                LoginUsername.text = user.userName;
                LoginPassword.text = user.password;
                loginPanel.SetActive(true);
                registerPanel.SetActive(false);
                isNewUser = true;
            }
            else
            {
                Debug.Log("Registration failed: " + error);
                registerStatusText.text =
                    LocalizationManager.Instance.GetLocalizedText("hint_registerFail", true) + "\n\r" + error;
            }
        });
    }
    public void LogInGuestPlayer()
    {
        // Sets the inherited credential fields before logging in. PlayerIsGuest and
        // InitiateGameStartup recognise this account by a case-insensitive "guest" name.
        userName = "Guest";
        passWord = "guest";
        UserLogin();
    }
    public bool PlayerIsGuest()
    {
        // An empty user name also counts as a guest, so LeaderboardsPost skips posting for it.
        if (CombuManager.localUser.userName == "" || CombuManager.localUser.userName.ToLower() == "guest")
            return true;
        return false;
    }
    
    public void NewsLoad() {
        textNews.text = "Loading...";
        // Lists each returned item as subject, date and message, with a blank line between items.
        // An empty result shows a notice instead; the error argument is not displayed.
        News.Load(1, 3, delegate (News[] news, int count, int pagesCount, string error) {
            if(news.Length == 0) {
                textNews.text = "List is empty";
                return;
            }
            textNews.text = "";
            for(int i = 0; i < news.Length; i++) {
                if(i > 0) textNews.text += "\n\n";
                textNews.text += string.Format("{0} - {1}\n{2}", news[i].subject, news[i].date.ToString("d MMMM yyyy"), news[i].message);
            }
        });
    }
    public void CustomDataLoad() {
        customError.text = "";
        // This cast throws InvalidCastException unless the local user is a CombuDemoUser.
        CombuDemoUser user = (CombuDemoUser)CombuManager.localUser;

        textCustom.text = "";
        // Writes each custom data entry as "key: value", one entry per line.
        foreach(string key in CombuManager.localUser.customData.Keys) {
            if(textCustom.text != "") textCustom.text += "\n";
            textCustom.text += string.Format("{0}: {1}", key, user.customData[key]);
        }
    }
    public void CustomDataPost() {
        if(string.IsNullOrEmpty(customKey.text)) {
            customError.text = "Enter the data key";
            return;
        }
        textCustom.text = "Loading...";
        CombuDemoUser user = (CombuDemoUser)CombuManager.localUser;
        // The key is added or overwritten locally and then the whole user is saved. On success the
        // list reloads and the inputs are cleared.
        user.customData[customKey.text] = customValue.text;
        user.Update(delegate (bool success, string error) {
            if(success) {
                CustomDataLoad();
                customKey.text = "";
                customValue.text = "";
                customError.text = "Data was registered";
            } else {
                customError.text = "Failed: " + error;
            }
        });
    }
    
    public override void UserLogout()
    {
        // After the base logout this requests the login scene, despawns pooled objects and resets
        // LocalGame. It then destroys this persistent object, so a UserManager created afterwards
        // passes the null check in Initialize instead of destroying itself.
        base.UserLogout();
        GameEvents.eventLoadNextScene.Invoke(SceneLoader.instance.loginSceneIndex);
        //trigger a despawn of all objects in pool
        GameEvents.eventDespawnAll.Invoke();
        LocalGame.Reset();
        Destroy(gameObject);
    }
    
    public void UserFriends() {
        textContacts.text = "Loading...";
        // Writes one friend name per line, or a notice when the list is empty.
        CombuManager.localUser.LoadFriends(Combu.eContactType.Friend, delegate (bool success) {
            if(CombuManager.localUser.friends.Length == 0) {
                textContacts.text = "List is empty";
                return;
            }
            textContacts.text = "";
            for(int i = 0; i < CombuManager.localUser.friends.Length; i++) {
                if(i > 0) textContacts.text += "\n";
                textContacts.text += CombuManager.localUser.friends[i].userName;
            }
        });
    }
    public void UserFriendsAdd() {
        string friend = contactUsername.text.Trim();
        if(string.IsNullOrEmpty(friend)) {
            contactError.text = "Digit the username";
            return;
        }
        // The current list text is kept so it can be restored when the request returns. On success
        // the list is then reloaded through UserFriends.
        string oldText = textContacts.text;
        textContacts.text = "Loading...";
        contactError.text = "";
        CombuManager.localUser.AddContact(friend, Combu.eContactType.Friend, delegate (bool success, string error) {
            textContacts.text = oldText;
            if(success) {
                this.UserFriends();
            } else {
                contactError.text = error;
            }
        });
    }
    public void UserFriendsRemove() {
        string friend = contactUsername.text.Trim();
        if(string.IsNullOrEmpty(friend)) {
            contactError.text = "Digit the username";
            return;
        }
        // Mirrors UserFriendsAdd: the previous text is restored, then the list reloads on success
        // or the error is shown.
        string oldText = textContacts.text;
        textContacts.text = "Loading...";
        contactError.text = "";
        CombuManager.localUser.RemoveContact(friend, delegate (bool success, string error) {
            textContacts.text = oldText;
            if(success) {
                this.UserFriends();
            } else {
                contactError.text = error;
            }
        });
    }

    private void OnEventLeaderboardLoaded()
    {
        loadingText.SetActive(false);
    }

    public void GetLeaderboardsScores(float delay)
    {
        // The delay is measured in real seconds, so it is unaffected by Time.timeScale.
        StartCoroutine(QueueLeaderboardsScores(delay));
    }

    IEnumerator QueueLeaderboardsScores(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        LoadLeaderboardsScores();
    }

    public void ClearLeaderboardScores()
    {
        foreach (Transform t in leaderboardEntryContainer.transform)
        {
            // Only active children are destroyed; inactive children in the container are kept.
            if (t.gameObject.activeSelf)
            {
                Destroy(t.gameObject);
            }
        }
    }
    
    void LoadLeaderboardsScores() {
        // Builds one row per returned score from the LeaderboardEntryStamp prefab, then raises
        // eventLeaderboardLoaded.
        CombuManager.platform.LoadScores( leaderboardId, 1, RowsToDisplay, delegate (IScore[] scores) {
            if(scores.Length != 0) {                
                for(int i = 0; i < scores.Length; i++) {                 
                    var sc = ((Score)scores[i]);
                    // Scores of zero or less are skipped, but index i still counts them.
                    // Highlighting therefore follows the returned order, not the rows actually
                    // shown.
                    if (sc.value > 0)
                    {
                        //create new leaderboard entry game object
                        var leaderboardEntryStamp = Instantiate(LeaderboardEntryStamp);
                        // Assigning transform.parent keeps the world transform, so localScale is
                        // reset to one afterwards.
                        leaderboardEntryStamp.transform.parent = leaderboardEntryContainer.transform;
                        leaderboardEntryStamp.GetComponent<RectTransform>().localScale = Vector3.one;

                        // Each row gets an equal share of the parent's height: a 700-unit parent
                        // with RowsToDisplay 7 gives 100-unit rows.
                        var entryHeight = leaderboardEntryContainer.transform.parent.GetComponent<RectTransform>().rect.height / RowsToDisplay;
                        var rt = leaderboardEntryStamp.GetComponent<RectTransform>();
                        rt.sizeDelta = new Vector2(rt.sizeDelta.x, entryHeight);

                        var entryData = leaderboardEntryStamp.GetComponent<LeaderboardEntry>();

                        //enable top field icon for top entries
                        if (i < topScoresToHighlight)
                        {
                            // With topScoresToHighlight set to 5, indices 0 to 2 get the first- to
                            // third-place sprites drawn in white, while indices 3 and 4 keep the
                            // marker's existing sprite and get a white rank text.
                            entryData.topMarker.enabled = true;
                            
                            //set icon image if top three
                            if (i < 3)
                            {                                
                                if (i == 0)
                                {
                                    entryData.topMarker.GetComponent<Image>().sprite = firstPlaceIcon;
                                }
                                else if (i == 1)
                                {
                                    entryData.topMarker.GetComponent<Image>().sprite = secondPlaceIcon;
                                }
                                else if (i == 2)
                                {
                                    entryData.topMarker.GetComponent<Image>().sprite = thirdPlaceIcon;
                                }
                                
                                entryData.topMarker.GetComponent<Image>().color = Color.white;   
                            }
                            else
                            {
                                entryData.rankField.color = Color.white;
                            }
                        }
                        else
                        {
                            entryData.topMarker.enabled = false;
                        }

                        // "N0" formats with group separators and no decimals, for example 12345 as
                        // "12,345" under an English culture.
                        entryData.rankField.text = sc.rank.ToString("N0");
                        entryData.nameField.text = sc.user.userName;
                        entryData.scoreField.text = sc.value.ToString("N0");
                        leaderboardEntryStamp.gameObject.SetActive(true);
                    }
                }
            }
                
            //invoke we have finished populating scores
            eventLeaderboardLoaded.Invoke();
        });
    }
    /// <summary>
    /// Falls back to the account name when no screen name is set. The report's result is not
    /// checked.
    /// </summary>
    public void LeaderboardsPost() {
        //don't record score if is guest
        if (PlayerIsGuest()) return;
        
        var playerScore = LocalGame.playerManager.playerInfo.score;
        var screenName = LocalGame.playerManager.playerInfo.screenName;
        
        if(string.IsNullOrEmpty(screenName))
        {
            screenName = CombuManager.localUser.userName;
        }
        
        //post score
        CombuManager.platform.ReportScore(playerScore.ToString(), leaderboardId, screenName, delegate (bool success) {
        });
    }
    public void AchievementsLoad() {
        achievementError.text = "";
        textAchievements.text = "Loading...";
        // Each line shows the id, the title, and either "Completed" or a percentage, followed by
        // the finish count.
        CombuManager.platform.LoadAchievements( delegate (IAchievement[] achievements) {
            textAchievements.text = "";
            for(int i = 0; i < achievements.Length; i++) {
                if(i > 0) textAchievements.text += "\n";
                Achievement achievement = ((Achievement)achievements[i]);
            
                textAchievements.text += "[" + achievement.id + "] " + achievement.title + ": ";
                // percentCompleted is treated as a 0–1 fraction: 0.456 becomes 45.6, which rounds
                // to 46%.
                if(achievement.completed) textAchievements.text += "Completed"; else textAchievements.text += Mathf.RoundToInt(((float)achievement.percentCompleted) * 100) + "%";
                textAchievements.text += " (completed " + achievement.finished + " times)";
            }
        });
    }
    public void AchievementsPost() {
        int progress = 0;
        // Text that does not parse falls to 0, so both non-numeric and non-positive input get the
        // same message.
        if(!int.TryParse(achievementProgress.text, out progress)) {
            progress = 0;
        }
        if(progress <= 0) {
            achievementError.text = "Progress must be a number greater than 0";
            return;
        }
        achievementError.text = "Loading...";
        // On success the achievement list reloads and the inputs are cleared.
        CombuManager.platform.ReportProgress(achievementId.text, progress, delegate (bool success) {
            if(success) {
                this.AchievementsLoad();
                achievementId.text = "";
                achievementProgress.text = "";
                achievementError.text = "Progress registered";
            } else {
                achievementError.text = "Failed to register the progress";
            }
        });
    }
    public void MessagesLoad() {
        mailError.text = "";
        textMail.text = "Loading...";
        // Shows received mail. Each message's id, sender, date and subject are wrapped in
        // rich-text color tags ahead of the body.
        Mail.Load(Combu.eMailList.Received, 1, 3, delegate(Mail[] messages, int count, int pagesCount, string error) {
            if(messages.Length == 0) {
                textMail.text = "List is empty";
                return;
            }
            textMail.text = "";
            for(int i = 0; i < messages.Length; i++) {
                if(i > 0) textMail.text += "\n\n";
                textMail.text += string.Format("<color=#EB96F2>id:{0}</color> <color=#6DD67D>{1}</color> <color=#B1B5B2>[{2}]</color> <color=#83E8FC>{3}</color> {4}", 
                    messages[i].id, 
                    messages[i].fromUser.userName, 
                    messages[i].sendDate.ToString("d MMM yyyy"), 
                    messages[i].subject, 
                    messages[i].message);
            }
        });
    }
    public void MessagesPost() {
        // All three fields must be non-empty before anything is sent.
        if(string.IsNullOrEmpty(mailRecipient.text) || string.IsNullOrEmpty(mailSubject.text) || string.IsNullOrEmpty(mailMessage.text)) {
            mailError.text = "Enter To, Subject and Message";
            return;
        }
        mailError.text = "Loading...";
        // Recipients are split on commas without trimming, so "a, b" sends to "a" and " b".
        Mail.Send(mailRecipient.text.Split(','), mailSubject.text, mailMessage.text, false, delegate (bool success, string error) {
            if(success) {
                mailError.text = "Message has been sent";
                mailRecipient.text = "";
                mailSubject.text = "";
                mailMessage.text = "";
            } else {
                mailError.text = "Send failed: " + error;
            }
        });
    }
}
