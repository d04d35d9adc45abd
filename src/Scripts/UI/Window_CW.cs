/*
 * Shows a reusable confirmation dialog in one of two layouts: OK only, or Yes and No. Each public
 * Show method sets the title and content, picks a layout and then assigns callbacks. The order
 * matters because both layout helpers reset the Yes and Cancel callbacks to null. Pressing Yes or
 * Cancel closes the dialog first and then runs the stored callback. Some callbacks spend tips,
 * start a reward ad, open the store or reopen this same dialog.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    /// <summary>
    /// 标题
    /// </summary>
    public Text m_CWTitleText;
    /// <summary>
    /// 文本
    /// </summary>
    public Text m_CWContent;
    /// <summary>
    /// OK按钮的文本
    /// </summary>
    public Text m_CWOKText;
    /// <summary>
    /// Yes按钮的文本
    /// </summary>
    public Text m_CWYesText;
    /// <summary>
    /// No按钮的文本
    /// </summary>
    public Text m_CWNoText;
    /// <summary>
    /// Yes、No按钮的UI集合
    /// </summary>
    public GameObject m_CWYNGo;
    /// <summary>
    /// OK按钮UI集合
    /// </summary>
    public GameObject m_CWOkGo;
    /// <summary>
    /// 动画处理区
    /// </summary>
    public RectTransform m_TweenTrans;
    /// <summary>
    /// yes的回调
    /// </summary>
    private Action m_YesCallback;
    /// <summary>
    /// no的回调
    /// </summary>
    private Action m_CancelCallback;

    public void Btn_CWYes()
    {
        // Close runs before the callback, so a callback that opens a dialog again through
        // WindowManager (as ShowSkip's does) isn't closed right after.
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
    }
    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
    }
    /// <summary>
    /// 打开OK面板
    /// </summary>
    private void OpenCWOk()
    {
        // Both callbacks are cleared here and in OpenCWYesNo, so callers must assign theirs after
        // choosing the layout.
        m_CWOKText.SetText(TextID.Ok);

        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        m_YesCallback = m_CancelCallback = null;
    }
    /// <summary>
    /// 打开YesNo面板
    /// </summary>
    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.Ok);
        m_CWNoText.SetText(TextID.Cancel);

        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;

    }

    /// <summary>
    /// 连接失败
    /// </summary>
    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);

        // CloseLoading(false) is called before the failure message is shown.
        UIRoot.Instance.CloseLoading(false);

        OpenCWOk();
    }
    /// <summary>
    /// 跳过确认，提示数量不足时打开商城
    /// </summary>
    public void ShowSkip(int Num, Action YesCallBack, Action CancelCallBack = null)
    {
        // "[consume]" in the template is replaced with Num, so Num 3 puts "3" into the text. If
        // UseTipShop fails, the store prompt's close callback reopens this same skip prompt with
        // identical arguments, so the player comes back to it after the store.
        m_CWTitleText.text = string.Empty;

        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.SkipConsume).ToString()).
            Replace("[consume]", Num.ToString());

        OpenCWYesNo();

        m_YesCallback = () =>
        {
            if (GameDataManager.UseTipShop(Num, true))
            {
                YesCallBack();
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).GoShopYes(
                    () =>
                    {
                        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkip(Num, YesCallBack, CancelCallBack);
                    });
            }
        };

        if (CancelCallBack != null)
        {
            // Uses += on a callback that OpenCWYesNo just set to null, so only this CancelCallBack
            // is stored.
            m_CancelCallback += CancelCallBack;
        }
    }
    /// <summary>
    /// 使用提示确认
    /// </summary>
    public void ShowWatchTip(int Num, Action YesCallBack)
    {
        m_CWTitleText.SetText(TextID.WatchTipTitle);
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.WatchTipContent).ToString()).
            Replace("[consume]", Num.ToString());

        OpenCWYesNo();

        // Unlike ShowSkip, a failed UseTip here does nothing further and doesn't offer the store.
        m_YesCallback = () =>
        {
            if (GameDataManager.UseTip(Num, true))
            {
                YesCallBack();
            }
        };
    }
    /// <summary>
    /// 获得提示奖励
    /// </summary>
    public void ShowReward(int Num)
    {
        m_CWTitleText.text = string.Empty;

        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.TipReward).ToString()).
            Replace("[num]", Num.ToString());

        OpenCWOk();
    }
    /// <summary>
    /// 展示广告确认
    /// </summary>
    public void ShowADConfirm()
    {
        m_CWTitleText.SetText(TextID.WatchTipTitle);
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ADAddWatchTip).ToString()).
            Replace("[num]", AppConst.AdReward.ToString());

        OpenCWYesNo();

        // Yes starts a reward ad. Only a successful view increases AdCount and grants
        // AppConst.AdReward tips, the same number shown in "[num]".
        m_YesCallback = () =>
        {
            AdManager.Instance.ShowRewardAd((isSucc) =>
            {
                if (isSucc)
                {
                    GameDataManager.AdCount++;
                    GameDataManager.RewardTip(AppConst.AdReward);
                }
            },false);
        };
    }
    /// <summary>
    /// 展示广告次数达到上限
    /// </summary>
    public void ShowADMaxConfirm()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdEnough);

        // OpenCWOk runs last, so the OK layout is what shows.
        OpenCWYesNo();
        OpenCWOk();
    }
    /// <summary>
    /// 展示广告次数达到还没有预缓存
    /// </summary>
    public void ShowAdNotReady()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.LoadingAd);

        OpenCWOk();
    }
    /// <summary>
    /// 展示评分确认
    /// </summary>
    public void ShowAppraiseConfirm()
    {
        m_CWTitleText.SetText(TextID.Evaluate);
        m_CWContent.SetText(TextID.EvaluateGetTip);

        OpenCWYesNo();

        // Yes opens the rating link, calls RewardTip(0), records IsApprise and hides the store
        // window's evaluate button.
        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.LikeUrl);

            GameDataManager.RewardTip(0);
            GameDataManager.IsApprise = true;
            WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_EvaluateGo.SetActive(false);
        };
    }
    /// <summary>
    /// 点击退出游戏
    /// </summary>
    public void BackToStartConfirm()
    {
        m_CWTitleText.SetText(TextID.WatchTipTitle);
        m_CWContent.SetText(TextID.BackToStartContent);

        OpenCWYesNo();

        m_YesCallback = () =>
        {
            GameManager.Instance.BackToStart();
        };
    }
    /// <summary>
    /// 设置回到主页
    /// </summary>
    public void BackToHome()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.BackToStartContent);

        OpenCWYesNo();

        // Same action as BackToStartConfirm; only the title differs, being empty here.
        m_YesCallback = () =>
        {
            GameManager.Instance.BackToStart();
        };
    }
    /// <summary>
    /// 打开商城
    /// </summary>
    public void GoShop()
    {
        m_CWTitleText.SetText(TextID.TipNotEnough);
        m_CWContent.SetText(TextID.ShopContent);

        OpenCWYesNo();

        m_YesCallback = () =>
        {
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        };
    }
    public void GoShopYes(Action CloseCallBack)
    {
        m_CWTitleText.SetText(TextID.TipNotEnough);
        m_CWContent.SetText(TextID.ShopContent);

        OpenCWYesNo();

        // The callback is handed to the store window's m_CloseCallBack only on Yes; Cancel runs
        // nothing.
        m_YesCallback = () =>
        {
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store).m_CloseCallBack =CloseCallBack;
        };
    }
}
