/*
 * Drives a test screen for ShareSDK sharing and QQ login. Button methods call the ShareSDK
 * component, and its asynchronous results come back through the handlers registered in Start.
 * Share, auth and user-info failures and cancels are written to errorLeg, while login-state
 * messages and the fetched QQ profile go to userMessage. Start must run before any button is
 * pressed so the handlers are attached. The user-info path keeps the parsed profile in
 * CurrentQQuserInfo.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AndroidVideoShreTest : MonoBehaviour
{
    private long[] videosAddress;
    public ShareSDK sharSdk;
    public Text userMessage;
    public Text errorLeg;

    public QQuserInfo CurrentQQuserInfo;

    private void Start()
    {
        // Plain assignment replaces any share handler set earlier, whereas the auth and user-info
        // handlers are added with +=, so they run alongside any already subscribed.
        sharSdk.shareHandler = ShareResultHandle;
        sharSdk.authHandler += AuthResultHandle;
        sharSdk.showUserHandler += GetUserInfoResultHandle;
    }

    /// <summary>
    /// 分享按钮
    /// </summary>
    public void OnShareClick()
    {
        userMessage.text = "尝试分享";
        // Builds the share payload; the share type and the platform ids below are passed to the
        // SDK exactly as given.
        ShareContent content = new ShareContent();
        content.SetText("这是我分享的内容");
        content.SetImageUrl("http://ww3.sinaimg.cn/mw690/be159dedgw1evgxdt9h3fj218g0xctod.jpg");
        content.SetTitle("你中奖了");
        content.SetTitleUrl("http://www.qq.com");
        content.SetSite("Mob-ShareSDK");
        content.SetSiteUrl("www.baidu.com");
        content.SetUrl("http://www.sina.com");
        content.SetComment("这是一个描述");
        content.SetMusicUrl("http://sc1.111ttt.cn/2018/1/03/13/396131227447.mp3");
        content.SetShareType(8);
        // Platform ids are given as strings and handed to SetHidePlatforms before the list is
        // shown.
        string[] hidePlatforms =
        {
            "8", "9", "10", "11", "12", "13", "14", "15", "16", "17",
            "20", "25", "26", "27", "28", "29", "30", "34", "35", "36",
            "38", "39", "40", "41", "42", "43", "44", "45", "46", "47",
            "50", "51", "52", "53", "54", "55",
        };
        content.SetHidePlatforms(hidePlatforms);
        // The share outcome is not returned here; it arrives later in ShareResultHandle.
        sharSdk.ShowPlatformList(null, content, 100, 100);
    }
    /// <summary>
    /// Runs when the SDK reports a share outcome. On Fail it reads the error text from result, so
    /// result must be non-null in that case; states other than the three listed leave the text
    /// unchanged.
    /// </summary>
    private void ShareResultHandle(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                errorLeg.text = "分享成功:" + MiniJSON.jsonEncode(result);
                break;
            case ResponseState.Fail:
                errorLeg.text = "分享失败 code=" + result["error_mag"];
                break;
            case ResponseState.Cancel:
                errorLeg.text = "分享取消";
                break;
            default:
                break;
        }
    }

    public void OnAuthClick()
    {
        // Starts QQ authorization; the outcome is delivered to AuthResultHandle.
        sharSdk.Authorize(PlatformType.QQ);
    }

    public void OnCancelAuthorizeClick()
    {
        // Logout is attempted only when a QQ session exists; otherwise the user is told they have
        // not logged in.
        if (!sharSdk.IsAuthorized(PlatformType.QQ))
        {
            userMessage.text = "还没有使用QQ进行登陆";
            return;
        }
        sharSdk.CancelAuthorize(PlatformType.QQ);
        // Checks the state again right after the call, so the message shows whether the
        // authorization was actually cleared at that moment.
        if (sharSdk.IsAuthorized(PlatformType.QQ))
        {
            userMessage.text = "退出登陆失败";
        }
        else
        {
            userMessage.text = "退出QQ登陆";
        }
    }
    public void ShowAuthClick()
    {
        if (!sharSdk.IsAuthorized(PlatformType.QQ))
        {
            userMessage.text = "还没有使用QQ进行登陆";
            return;
        }
        // Requests the profile only for an authorized session; the data arrives in
        // GetUserInfoResultHandle.
        sharSdk.GetUserInfo(PlatformType.QQ);
    }
    /// <summary>
    /// Shows authorization outcomes in errorLeg, including the whole result as JSON on success.
    /// </summary>
    private void AuthResultHandle(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                errorLeg.text = "Auth result:" + MiniJSON.jsonEncode(result);
                break;
            case ResponseState.Fail:
                errorLeg.text = "fail!error code=" + result["error_mag"];
                break;
            case ResponseState.Cancel:
                errorLeg.text = "Cancel";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same reporting pattern as the other handlers, applied to logout results.
    /// </summary>
    private void CancelAuthorizHandle(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                errorLeg.text = "退出成功:" + MiniJSON.jsonEncode(result);
                break;
            case ResponseState.Fail:
                errorLeg.text = "退出失败：" + result["error_mag"];
                break;
            case ResponseState.Cancel:
                errorLeg.text = "退出取消";
                break;
            default:
                break;
        }
    }

    private void GetUserInfoResultHandle(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Any state other than Success or Fail, including Cancel, falls to the last branch.
        if (state == ResponseState.Success)
        {
            if(type == PlatformType.QQ)
            {
                // The profile comes from the SDK's stored auth info, not from result. It is
                // round-tripped through MiniJSON into LitJson so it can be read by key, and the
                // four keys read below must be present.
                var user = sharSdk.GetAuthInfo(PlatformType.QQ);
                JsonData data = JsonMapper.ToObject(MiniJSON.jsonEncode(user));
                CurrentQQuserInfo = new QQuserInfo(data["userID"].ToString(),data["userName"].ToString(),data["userIcon"].ToString(),data["token"].ToString()) ;
                userMessage.text = "userID" + CurrentQQuserInfo.userID + "\r\nuserName:" + CurrentQQuserInfo.userName + "\r\nuserIcon:"  + CurrentQQuserInfo.userIcon + "\r\ntoken:"  + CurrentQQuserInfo.token +"\r\n" + MiniJSON.jsonEncode(result);
            }
        }
        else if (state == ResponseState.Fail)
        {
            errorLeg.text = "获取失败 code=" + result["error_mag"];
        }
        else {
            errorLeg.text ="取消获取" ;
        }
    }

    /// <summary>
    /// Holds a QQ profile; only the four fields set by the second constructor are filled here, and
    /// the rest keep their defaults.
    /// </summary>
    public class QQuserInfo
    {
        public int openID;

        public string userID = string.Empty;

        public string userName = string.Empty;

        public string userIcon = string.Empty;

        public string token = string.Empty;
        public string refresh_token=string.Empty;

        public string userGender=string.Empty;
        public string tokenSecret = string.Empty;
        public string unionID = string.Empty;

        public int expiresIn;
        public long expiresTime;

        public QQuserInfo() { }

        public QQuserInfo(string uID, string uName, string uIcon, string uToken)
        {
            this.userID = uID;
            this.userName = uName;
            this.userIcon = uIcon;
            this.token = uToken;
        }
    }
}
