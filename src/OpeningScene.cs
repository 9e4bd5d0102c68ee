/*
 * Drives the title screen. It sets up buttons according to the platform and the SDK state, shows
 * the user id and the unread mail count, and handles button taps, most of which play the click
 * sound. Starting the game is blocked for three seconds after each enable through canLoading and a
 * delayed call to wait. showLogin gets the network time, or the device clock when offline, and
 * opens the login panel when a new login day is counted or today's reward is unclaimed.
 * ClickRecovery restores purchases once, and payResult grants the items of each restored product.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZPStudio;

public class OpeningScene : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key marking that purchase restore has already been run on this device.
    /// </summary>
    private const string IsRecovery = "IsRecovery";

    public GameObject settingHide; //设置音效
    public GameObject musicOff; //音乐音效
    public GameObject MoreGame; //更多游戏
    public GameObject KefuObj; //客服按钮
    public UILabel mailCntLbl;//邮箱信件数量
    public GameObject Login360; //360登录
    public UILabel Uid;//登录id
    /// <summary>
    /// Gate for OnLoading. Enabling the screen sets it false; wait sets it true after 3 s, and so
    /// does the end of the time request.
    /// </summary>
    bool canLoading;
    public static OpeningScene self;

    [Header("退出游戏按钮")]
    public GameObject BtnClose;
    [Header("兑换码按钮")]
    public GameObject BtnCDKey;
    [Header("回复按钮")]
    public GameObject BtnReply;
    /// <summary>
    /// Combined with the SDK's internet flag to decide whether the CD-key button shows on Android.
    /// </summary>
    public static bool iscode;

    void Awake()
    {
        self = this;
        PaymentSDK.getInstance().InitPaymentSDK();
        // The hint panel is shown on every platform except iPhone.
        if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            HintPanel.Show();
        }
    }

    void OnEnable()
    {
        ShowCloseBtn();
        ShowCDKeyBtn();

        string uid = ZPStudio.TSingleton<AldeniaSDK>.Instance.GetUID();
        // A null or empty id leaves the label blank instead of showing the prefix alone.
        Uid.text = uid == null || uid.Equals(string.Empty) ? string.Empty : "玩家编号:" + ZPStudio.TSingleton<AldeniaSDK>.Instance.GetUID();
        // Re-armed on every enable, so the three-second block applies each time the screen comes
        // back.
        Invoke("wait", 3f);
        canLoading = false;
        GameObject panel = UIManager.instance.GetPanel("HintPanel");
        // The cover gift is shown only while the hint panel is not active.
        if(!panel.activeSelf && UIManager.isShowGiftInCover)
        {
            ShowGiftManager.ShowGift("封面");
        }
    }
    public void wait()
    {
        canLoading = true;
    }

    void Start()
    {
        UISprite login360 = Login360.GetComponentInChildren<UISprite>();
        Login360.SetActive(false);
        login360.MakePixelPerfect();

        //断网界面要记录声音设置
        GameRecordUtil.MusicVolumn = GameRecordUtil.EffectVolumn = PaymentSDK.getInstance().isMusic() ? 1 : 0;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0);

        if(!PaymentSDK.getInstance().haveMoreGame())
        {
            MoreGame.SetActive(false);
        }

        if (TSingleton<AldeniaSDK>.Instance.IsCP())
        {
            KefuObj.SetActive(false);
        }

        updateMailCnt();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back is ignored while HongBaoDialog, the help panel or the about panel is open;
            // otherwise it exits through OnClose.
            if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
            {
                return;
            }

            GameObject goHelp = UIManager.instance.GetPanel("Panel_Help");
            GameObject goAbout = UIManager.instance.GetPanel("Panel_ABOUT");
            if ((goHelp != null && goHelp.activeSelf) || (goAbout != null && goAbout.activeSelf))
            {
                return;
            }

            OnClose();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            ConfigManager.Instance.GetRoleChangeList(1);
        }
    }

    public void OnLoading()
    {
        // Taps before the delay ends, or while the login reward panel is open, do nothing.
        if (!canLoading)
        {
            return;
        }

        if(LoginRewardPanel.Instance != null && LoginRewardPanel.Instance.gameObject.activeSelf)
        {
            return;
        }

        musicManager.self.onClickBtn();
        // The title screen hides itself before the role panel is brought up.
        gameObject.SetActive(false);

        UIManager.instance.Back2MainUI("Role_Panel",false);
    }

    public void OnLogin360()
    {
    }

    public void OnKefu()
    {
        ZPStudio.TSingleton<AldeniaSDK>.Instance.OpenKefu();
        musicManager.self.onClickBtn();
    }
    
    public void OnMoreGame()
    {
        musicManager.self.onClickBtn();
        PaymentSDK.getInstance().startMoreGame();
    }

    //更新邮箱显示数目
    public void updateMailCnt()
    {
        // A count of zero hides the badge by deactivating the label's parent; any other count
        // shows the badge with the number.
        int nMail = TSingleton<AldeniaSDK>.Instance.GetUnReadMailCount();
        if(nMail == 0)
        {
            mailCntLbl.parent.gameObject.SetActive(false);
        }
        else
        {
            mailCntLbl.parent.gameObject.SetActive(true);
            mailCntLbl.text = nMail.ToString();
        }
    }

    public void OnOpenMail()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenMailPage();
    }

    public void OnCDKey()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenCDKey();
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        LogPageManager.Instance.Flush();
        PaymentSDK.getInstance().exitGame();
    }

    public void OnSetting()
    {
        if (settingHide.activeSelf)
        {
            settingHide.SetActive(false);
        }
        else
        {
            settingHide.SetActive(true);
        }
        musicManager.self.onClickBtn();
        UnityEngine.Random.Range(0, 100);
    }

    public void OnMusic()
    {
        // Toggles between 1 and 0, and any other stored value becomes 1. Effect volume then copies
        // the music volume.
        GameRecordUtil.MusicVolumn = GameRecordUtil.MusicVolumn == 1 ? 0 : 1;
        GameRecordUtil.EffectVolumn = GameRecordUtil.MusicVolumn;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0);
        WDebug.WLog("音效！");
        musicManager.self.onClickBtn();
    }

    public void OnHelp()
    {
        WDebug.WLog("开启帮助界面！");
        UIManager.instance.ShowPanel("Panel_Help",10,true);
        musicManager.self.onClickBtn();
    }

    public void OnAbout()
    {
        WDebug.WLog("开启关于界面！");
        UIManager.instance.ShowPanel("Panel_ABOUT",10,true);
        musicManager.self.onClickBtn();
    }

    //wifi判断
    public void showLogin()
    {
        // When offline, the SDK's openInternet is called first, and GetTime then falls back to the
        // device clock.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PaymentSDK.getInstance().openInternet();
        }

        StartCoroutine(GetTime());


    }
    //获取网络时间
    IEnumerator GetTime()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("content", "text/html; charset=utf-8");
            WWW web = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1", null, headers);
            // canLoading is set once the request finishes, whether it succeeded or failed.
            yield return web;
            canLoading = true;
            if (web.error == null && web.text != null)
            {
                // The remaining text is parsed as seconds after 1970-01-01 in local time. A
                // non-numeric reply makes Int64.Parse throw.
                string time = web.text.Substring(2);//获取到的时间格式1396587220，去掉前两位
                System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long lTime = System.Int64.Parse(time);
                System.TimeSpan toNow = System.TimeSpan.FromSeconds(lTime);
                System.DateTime timeNow = dtStart.Add(toNow);//得到的新时间

                // Both branches open the same panel: either a new login day was counted or today's
                // reward is still unclaimed. A failed request opens nothing.
                if (isCanLogin(timeNow))
                {

                    UIManager.instance.ShowPanel("Panel_Login", 0, true);
                }
                else if (!DataUtil.GetBool("TodayRewardGot"))
                {
                    UIManager.instance.ShowPanel("Panel_Login", 0, true);
                }
            }

        }
        else
        {
            System.DateTime timeNow = System.DateTime.Now;
            if (isCanLogin(timeNow))
            {

                UIManager.instance.ShowPanel("Panel_Login", 0, true);
            }
            else if (!DataUtil.GetBool("TodayRewardGot"))
            {
                UIManager.instance.ShowPanel("Panel_Login", 0, true);
            }
        }


    }

    /// <summary>
    /// Decides whether this login starts a new day and updates the stored streak. With no stored
    /// time it sets day 1 and returns true. Under 24 h since the stored time it returns false and
    /// saves nothing. From 24 h to under 48 h the streak rises by one, and from 48 h on it resets
    /// to 1. Example: stored time 30 h ago with LoginDay 3 gives LoginDay 4 and true.
    /// </summary>
    bool isCanLogin(DateTime time)
    {
        //判断是否为第一次登录- 如果是 设置今天登陆 
        string lastloginTime = DataUtil.GetString("LastLoginTime");
        if (lastloginTime == string.Empty)
        {
            DataUtil.SetInt("LoginDay", 1);
            DataUtil.SetString("LastLoginTime", time.ToString());
            return true;
        }

        //计算时间间隔来确定登陆天数 记录登陆时间
        DateTime lastTime = DateTime.Parse(lastloginTime);
        double lasttotalSecond = time.Subtract(lastTime).TotalSeconds;

        if (lasttotalSecond < 86400)
        {
            return false;
        }

        if (lasttotalSecond < 172800)
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1 + DataUtil.GetInt("LoginDay"));
        }
        else
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1);
        }
        return true;
    }

    static string GetRegexStr(string html, string regex)
    {
        Regex reg = new Regex(regex);//实例化匹配类
        // Indexes the first match directly, so a pattern with no match throws.
        string strValue = reg.Matches(html)[0].Value;//匹配类开始从符合要求的网页中提取选取的内容
        return strValue;
    }

    public void OnAction()
    {
        musicManager.self.onClickBtn();
        ZPStudio.TSingleton<AldeniaSDK>.Instance.openRank();
    }

    public void onBaidu1813()
    {
        Application.OpenURL("http://m.18183.com/xcmzxdkp/158201.html");
    }

    public void ClickRecovery()
    {
        // Restore runs at most once per device, because the flag is set right after the request
        // starts, whatever its result.
        int isRecovery = PlayerPrefs.GetInt(IsRecovery, 0);
        if (isRecovery == 0)
        {
            IOSPaymentManager.instance.restoreCompletedTransactions(payResult);
            PlayerPrefs.SetInt(IsRecovery, 1);
        }
        else
        {
            UITipsShow.self.showAlertTip("已恢复购买礼包");
        }
    }

    private void payResult(bool result, int chargeId, string productIdentifier)
    {
        // Each restored product id is checked separately: a known id raises role or pet levels or
        // sets reward flags and shows a tip, and other ids are ignored.
        if (result && productIdentifier != string.Empty)
        {
            if (productIdentifier == "com.joym.bearadventure2.giftrole")
            {
                WDebug.WLog("恢复角色大礼包");
                // Role numbers passed to SetRoleLevel run from 1 to RoleCount.
                for (int i = 0; i < ConfigManager.Instance.RoleCount; i++)
                {
                    GameRecordUtil.SetRoleLevel(i + 1, 2);
                }
                UITipsShow.self.showAlertTip("已恢复角色大礼包");
            }
            if (productIdentifier == "com.joym.bearadventure2.gift1")
            {
                WDebug.WLog("恢复角色大圣归来礼包");
                GameRecordUtil.SetRoleLevel(4, ConfigManager.Instance.RoleMaxLevel);
                Pet_Manager.SetPetLevel(3, 1);
                Pet_Manager.SetPetLevel(6, 1);
                DataUtil.SetBool("DoubleRewardGot", true);
                UITipsShow.self.showAlertTip("已恢复大圣归来礼包");
            }
            if (productIdentifier == "com.joym.bearadventure2.giftpet")
            {
                WDebug.WLog("恢复宠物大礼包");
                // Pets 1 to 8 are raised to level 1 only when they are below it, so pets already
                // owned keep their level.
                for (int i = 0; i < 8; i++)
                {
                    if (Pet_Manager.GetPetLevel(i + 1) < 1)
                    {
                        Pet_Manager.SetPetLevel(i + 1, 1);
                    }
                }
                UITipsShow.self.showAlertTip("已恢复宠物大礼包");
            }
            if (productIdentifier == "com.joym.bearadventure2.gifts2")
            {
                WDebug.WLog("恢复机甲熊二大礼包");
                GameRecordUtil.SetRoleLevel(8, ConfigManager.Instance.RoleMaxLevel);
                DataUtil.SetBool("DoubleRewardGot", true);
                UITipsShow.self.showAlertTip("已恢复机甲熊二大礼包");
            }
        }
    }

    void ShowCloseBtn()
    {
        // iPhone shows the close button and hides the reply button; every other platform does the
        // reverse.
        BtnClose.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        BtnReply.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
    }


    void ShowCDKeyBtn()
    {
        // On platforms other than Android, the CD-key button keeps whatever state it has in the
        // scene.
        if (Application.platform == RuntimePlatform.Android)
        {
            BtnCDKey.SetActive(OpeningScene.iscode && PaymentSDK.getInstance().isHaveInternet);
        }
    }
}
