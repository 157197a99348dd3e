using Combu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the login scene's user manager: the login fields and the account session. A login
/// takes userName/passWord when they are set (the guest login), else the login fields.
/// </summary>
public class SocialManagerScene : MonoBehaviour
{
	[Header("Login")]
	public InputField LoginUsername;
	public InputField LoginPassword;
	public Text LoginStatusText;

	public string userName;
	public string passWord;

	public GameEvents.EventUserLoginFail eventUserLoginFail = new GameEvents.EventUserLoginFail();

	public bool UserAuthenticated { get; set; }
	public bool isNewUser { get; set; }

	public virtual void OnEnable()
	{
		if (LoginStatusText && LocalizationManager.Instance)
			LoginStatusText.text = LocalizationManager.Instance.GetLocalizedText("hint_loginMessage");
	}

	/// <summary>
	/// Signs in; success raises GameEvents.eventUserLoggedIn, failure shows the error and raises
	/// eventUserLoginFail.
	/// </summary>
	public void UserLogin()
	{
		string name = string.IsNullOrEmpty(userName) ? LoginUsername.text : userName;
		string password = string.IsNullOrEmpty(passWord) ? LoginPassword.text : passWord;
		userName = passWord = string.Empty;

		CombuManager.platform.Authenticate(name, password, (success, error) =>
		{
			if (success)
			{
				GameEvents.eventUserLoggedIn.Invoke(true);
				return;
			}

			LoginStatusText.text = error;
			eventUserLoginFail.Invoke(error);
		});
	}

	public virtual void UserLogout()
	{
		CombuManager.platform.Logout();
		UserAuthenticated = false;
	}
}
