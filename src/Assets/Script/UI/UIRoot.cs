/*
 * Builds the on-screen UI layer: Init must run once before any other method, because it sets the
 * static Instance, fits the CanvasScaler to the screen and builds the paused, reusable tweens that
 * the Show and Hide methods later restart, reverse or complete. A single loading image serves both
 * the dim loading overlay and the full black fade, so the methods that show, close or fade it
 * share one fade tween and one raycast-blocking flag. Other calls show a floating message, a timed
 * top banner, a popup scale-in, a looping red shade and a click marker on each mouse release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
    public Image m_LoadingBg;
    public Image m_LoadingSign;
    public Image m_TopMaskBg;
    public Image m_FloatingBg;
    public Image m_PopCloseMask;
    public Text m_FloatingText;
    public Text m_TopText;
    public RectTransform m_MissionPanel;
    /// <summary>
    /// Parent panels for windows, indexed by each window's m_Depth when WindowManager places it.
    /// </summary>
    public RectTransform[] m_WindowPanels;
    public RectTransform m_PopPanel;
    public RectTransform m_PopBGTrans;
    public RectTransform m_ClickTrans;
    public GraphicRaycaster m_GameGraphicRaycast;
    public GraphicRaycaster m_UIGraphicRaycast;
    private RectTransform m_FloatingTrans;
    private Tweener m_LoadingSignTweener;
    private Tweener m_FadeLoadingTweener;
    private Tweener m_PopScaleTweener;
    private Sequence m_FloatingTweener;
    /// <summary>
    /// Set in Init: one when the reference aspect already fits, otherwise the factor that stretches
    /// the reference size to cover the screen.
    /// </summary>
    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;
    public Canvas m_Canvas { get; private set; }
    public static UIRoot Instance { get; private set; }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            ShowClickEffect();
        }
    }

    /// <summary>
    /// Plays the click marker only where no UI graphic is under the pointer, so clicks on buttons
    /// show no marker.
    /// </summary>
    public void ShowClickEffect()
    {
        PointerEventData EventData = new PointerEventData(EventSystem.current);
        EventData.position = Input.mousePosition;
        List<RaycastResult> Results = new List<RaycastResult>();
        m_UIGraphicRaycast.Raycast(EventData, Results);
        if (Results.Count > 0)
        {
            return;
        }

        // Camera.main must exist here. DORestart replays the scale yoyo that Init built on
        // m_ClickTrans.
        m_ClickTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickTrans.DORestart();
    }

    public void Init()
    {
        Instance = this;
        m_Canvas = GetComponent<Canvas>();
        m_FloatingTrans = m_FloatingBg.rectTransform;
        CanvasScaler rCanvasScaler = GetComponent<CanvasScaler>();
        // Reference and screen aspects are width divided by height, so a landscape 1136x640
        // reference gives 1.775.
        float rReferenceResolution = rCanvasScaler.referenceResolution.x / rCanvasScaler.referenceResolution.y;
        float rScreenResolution = (float)Screen.width / (float)Screen.height;

        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            // A screen narrower than the reference keeps the canvas at scale one and matches
            // width.
            if (rReferenceResolution > rScreenResolution)
            {
                rCanvasScaler.matchWidthOrHeight = 0;
                m_FullScreenScale = Vector3.one;
                m_FullScreenSize = rCanvasScaler.referenceResolution;
            }
            else
            {
                // Example with a 1136x640 reference on a 2436x1125 screen: rOldScale is 1125/640,
                // about 1.758, and rScale is 2436/(1136*1.758), about 1.22, so the full-screen
                // size becomes about 1386x781.
                rCanvasScaler.matchWidthOrHeight = 1;
                float rOldScale = Screen.height / rCanvasScaler.referenceResolution.y;
                float rScale = Screen.width / (rCanvasScaler.referenceResolution.x * rOldScale);
                m_FullScreenScale = new Vector3(rScale, rScale, 1);
                m_FullScreenSize = rCanvasScaler.referenceResolution * rScale;
            }
        }
        else
        {
            // In portrait, a screen wider than the reference matches height at scale one.
            // Otherwise width is matched and the height stretch is computed as in the landscape
            // branch.
            if (rReferenceResolution < rScreenResolution)
            {
                rCanvasScaler.matchWidthOrHeight = 1;
                m_FullScreenScale = Vector3.one;
                m_FullScreenSize = rCanvasScaler.referenceResolution;
            }
            else
            {
                rCanvasScaler.matchWidthOrHeight = 0;
                float rOldScale = Screen.width / rCanvasScaler.referenceResolution.x;
                float rScale = Screen.height / (rCanvasScaler.referenceResolution.y * rOldScale);
                m_FullScreenScale = new Vector3(rScale, rScale, 1);
                m_FullScreenSize = rCanvasScaler.referenceResolution * rScale;
            }
        }

        float rWidth = 640f;
        float rHeight = 1136f;
        float rScreenWidth = 0f;
        float rScreenHeight = 0f;
        float rMatchScale = 0f;
        rScreenWidth = Screen.width;
        rScreenHeight = Screen.height;
        float rResolution = rWidth / rHeight;
        float rScreenResolution1 = rScreenWidth / rScreenHeight;
        // A screen narrower than 640/1136 gives a non-zero rMatchScale, for example 720x1280
        // (0.5625 against 0.5634). The result picks matchWidthOrHeight again on the same scaler,
        // and this later assignment is the value that stays.
        if (rScreenResolution1 < rResolution)
        {
            rMatchScale = rResolution / rScreenResolution1;
        }
        var m_CanvasScaler = transform.GetComponent<CanvasScaler>();
        if (rMatchScale == 0)
        {
            m_CanvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            m_CanvasScaler.matchWidthOrHeight = 0;
        }

        // The spinner turns once every two seconds and loops forever. OnPlay and OnPause show and
        // hide the sign, so Restart and Pause elsewhere also control whether it is visible.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.

            DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).OnPlay(() =>
            {
                m_LoadingSign.enabled = true;
            }).
            
            OnPause(() =>
            {
                m_LoadingSign.enabled = false;
            }).

            SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).

            SetAutoKill(false).Pause();

        // Floats the message 200 units up while the background and the text fade out together over
        // the same 3 seconds.
        m_FloatingTweener = DOTween.Sequence().Append(
            m_FloatingTrans.DOLocalMoveY(200, 3)).
            Insert(0, m_FloatingBg.DOFade(0, 3)).
            Insert(0, m_FloatingText.DOFade(0, 3)).

            SetAutoKill(false).Pause();

        // Pop scale-in. HidePops rewinds it to the scale the panel had when Init ran.
        m_PopScaleTweener = m_PopPanel.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();

        // Grows to full scale and back once. No reference is kept, because ShowClickEffect
        // restarts it through its target.
        m_ClickTrans.DOScale(Vector3.one, 0.15f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

        // Fade of the loading image to full alpha. Closing and hiding play it backwards toward
        // alpha 0.
        m_FadeLoadingTweener = m_LoadingBg.DOFade(1, 0.5f).SetAutoKill(false).Pause();

        m_Guide.Init();

        InitShadeTwinkle();

        NorvarioSDK.Instance.Init(m_Canvas, IAPTYPE.None, true);
    }

    public void ShowFloatingText(TextID TextID)
    {
        m_FloatingText.SetText(TextID);
        // Grows the background to fit the wrapped text, plus 50 units of padding, before the rise
        // and fade restart from the start.
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTrans.sizeDelta.x, m_FloatingText.preferredHeight + 50);
        m_FloatingTweener.Restart();
    }
    public void ShowFloatingText(string Str)
    {
        m_FloatingText.text = Str;
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTrans.sizeDelta.x, m_FloatingText.preferredHeight + 50);
        m_FloatingTweener.Restart();
    }

    public void ShowTop(TextID TextID)
    {
        m_TopText.SetText(TextID);
        m_TopMaskBg.enabled = m_TopText.enabled = true;
        // Removes any pending hide first, so a new message always stays up for the full 3 seconds.
        CoroutineManager.Instance.RemoveCoroutine("HideTopText");
        CoroutineManager.Instance.AddCoroutine("HideTopText", HideTopText());
    }
    public void ShowTop(string Str)
    {
        m_TopText.text = LanguageManager.Instance.GetText(Str);
        m_TopMaskBg.enabled = m_TopText.enabled = true;
        CoroutineManager.Instance.RemoveCoroutine("HideTopText");
        CoroutineManager.Instance.AddCoroutine("HideTopText", HideTopText());
    }

    IEnumerator HideTopText()
    {
        yield return new WaitForSeconds(3f);
        m_TopText.enabled = m_TopMaskBg.enabled = false;
    }
    
    public void ShowTransLoading()
    {
        m_FadeLoadingTweener.Complete();
        // Complete first so a fade still running can't override this 40% black.
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart();
    }

    public void ShowLoading(bool ShowLoadIcon = true)
    {
        m_FadeLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart();
    }

    public void CloseLoading(bool RightNow = false)
    {
        // Pausing the spinner also hides the sign through its OnPause callback.
        m_LoadingSignTweener.Pause();
        m_FadeLoadingTweener.Complete();

        if (!RightNow)
        {
            // After Complete has jumped the image to full alpha, this fades it to transparent over
            // 0.5 seconds.
            m_FadeLoadingTweener.PlayBackwards();
        }
        else
        {
            m_LoadingBg.color = Color.clear;
        }
        m_LoadingBg.raycastTarget = false;
    }
    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        // Rewind returns the fade to its start so the forward play below runs in full.
        m_FadeLoadingTweener.Rewind();
        m_LoadingBg.raycastTarget = true;

        if (RightNow)
        {
            m_LoadingBg.color = Color.black;
            if (FinishCallBack != null)
            {
                FinishCallBack();
            }
        }
        else
        {
            m_LoadingBg.color = Color.clear;
            // The added step removes the callback once it has run, so later Complete calls on the
            // shared fade, such as those in ShowLoading, do not call it again.
            FinishCallBack += () =>
            {
                m_FadeLoadingTweener.OnComplete(null);
            };
            ///加上回调
            m_FadeLoadingTweener.OnComplete(FinishCallBack);
            m_FadeLoadingTweener.PlayForward();
        }
    }

    public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        // Complete jumps to full black so the backward play starts from alpha 1.
        m_FadeLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = false;

        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
            if (FinishCallBack != null)
            {
                FinishCallBack();
            }
        }
        else
        {
            // The callback removes itself after the first rewind, in the same way ShowBlack
            // removes its callback.
            FinishCallBack += () =>
            {
                m_FadeLoadingTweener.OnRewind(null);
            };
            m_FadeLoadingTweener.OnRewind(FinishCallBack);
            m_FadeLoadingTweener.PlayBackwards();
        }
    }

    public void ShowPops(bool ShowBG)
    {
        // The close mask doubles as an "already open" flag, so a second call while a pop is
        // showing does not replay the scale-in.
        if (!m_PopCloseMask.enabled)
        {
            m_PopScaleTweener.Restart();
            m_PopCloseMask.enabled = true;
        }
        if (ShowBG)
        {
            // Moved last among its siblings so it draws above them.
            m_PopBGTrans.SetAsLastSibling();
            m_PopBGTrans.gameObject.SetActive(true);
        }
        else
        {
            m_PopBGTrans.gameObject.SetActive(false);
        }
    }

    public void HidePops()
    {
        m_PopCloseMask.enabled = false;
        m_PopScaleTweener.Rewind();
    }

    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        MissionManager.Instance.ClosePop();
    }

    public Image m_redShadeImage;
    public Sequence m_redShadeSeq;
    public void StartShadeTwinkle()
    {
        m_redShadeSeq.Restart();
    }
    public void InitShadeTwinkle()
    {
        // One loop fades in for 1 second and out for 1 second, repeating until EndShadeTwinkle
        // pauses it.
        m_redShadeSeq = DOTween.Sequence();
        m_redShadeSeq.Append(m_redShadeImage.DOFade(1, 1f));
        m_redShadeSeq.Append(m_redShadeImage.DOFade(0, 1f));
        m_redShadeSeq.SetLoops(-1, LoopType.Restart);
        m_redShadeSeq.Pause();
    }
    public void EndShadeTwinkle()
    {
        m_redShadeSeq.Pause();
        // A zero-length fade sets alpha to 0 at once, so the paused shade is left hidden.
        m_redShadeImage.DOFade(0, 0);
    }



    public Guide m_Guide;
}
