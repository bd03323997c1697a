using UnityEngine;

public class ButtonHandler : MonoBehaviour
{
    public static ButtonHandler Instancle;

    private void Awake()
    {
        Instancle = this;
    }

    /// <summary>Takes the player back to the login screen.</summary>
    public void LogoutOnClick()
    {
        var login = ConnectServer.Instancle.transform;
        Helper.TweenMove(login, login.localPosition, Vector3.zero, 0.5f);
    }

    /// <summary>Shares on Facebook, logging in first; a share pays the bonus of type 1.</summary>
    public void ShareOnClick()
    {
        if (LoggedInOrLogin(ShareOnClick))
            FacebookScript.Instancle.CallFbShare(() => ConnectServerOnClick.Instancle.ApiClick_1006(1));
    }

    /// <summary>Invites friends, logging in first; an invite of 5 or more pays the bonus of type 2.</summary>
    public void InviteOnClick()
    {
        if (LoggedInOrLogin(InviteOnClick))
            FacebookScript.Instancle.CallFbInviteFriend(() => ConnectServerOnClick.Instancle.ApiClick_1006(2));
    }

    /// <summary>False while Facebook is logged out: then it logs in, and the login runs retry.</summary>
    private static bool LoggedInOrLogin(System.Action retry)
    {
        if (FB.IsLoggedIn)
            return true;
        FacebookScript.Instancle.CallActionLater = retry;
        FacebookScript.Instancle.CallFbLogin();
        return false;
    }
}
