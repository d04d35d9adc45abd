/*
 * Routes every ad request in the scene: each public Show method skips the ad when AdUtil.IsBuyAd
 * is set unless forced, then hands off to AdUtil. For the bottom banner and the center square ad
 * it falls back to in-house promo images when no network ad is ready. Flags record which kind is
 * on screen so the matching Hide call undoes it, and a three-second poll swaps a promo banner for
 * a network banner once one loads.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it can be used only after this component has woken; if several wake, the
	/// last one wins.
	/// </summary>
	public static AdManager Instance { get; set; }

	private void Awake()
	{
		AdManager.Instance = this;
	}

	private void Start()
	{
		// Each image needs a Button component, or GetComponent returns null and this line throws.
		this.selfClueAd_Image.gameObject.GetComponent<Button>().onClick.AddListener(this.Btn_SelfCenterBanner);
		this.selfBannerAd_Image.gameObject.GetComponent<Button>().onClick.AddListener(this.Btn_SelfBottmBanner);
		this.selfClueObj.gameObject.GetComponent<Button>().onClick.AddListener(this.Btn_BgTouch);
		// Runs after Awake has set Instance, so ad callbacks raised during init can already reach
		// this manager.
		AdUtil.Instance.Init();
	}

	private void Update()
	{
		// Counts down and clamps at zero, so FunUpdate runs on the first frame and then about
		// every three seconds. For example, 0.01 left minus a 0.016 frame gives -0.006, which is
		// clamped to 0, fires, and resets to 3.
		if (this.attackTimer > 0f)
		{
			this.attackTimer -= Time.deltaTime;
		}
		if (this.attackTimer < 0f)
		{
			this.attackTimer = 0f;
		}
		if (this.attackTimer == 0f)
		{
			this.FunUpdate();
			this.attackTimer = 3f;
		}
	}

	private void FunUpdate()
	{
		// Acts only while a banner is wanted and the promo image stands in for it. ShowBannerAd
		// then clears isShowSelfBanner, so the swap happens once.
		if (this.isBannerShow && this.isShowSelfBanner && AdUtil.Instance.IsBannerAdReady())
		{
			this.selfBannerAd_Image.SetActive(false);
			this.ShowBannerAd(false);
		}
	}

	public void ShowBannerAd(bool isDisplayForced = false)
	{
		Debug.Log("-------------------------显示 底部横条广告-------------");
		// isBannerShow is set in both branches so the poll knows a banner is wanted.
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			if (AdUtil.Instance.IsBannerAdReady())
			{
				this.isShowSelfBanner = false;
				AdUtil.Instance.ShowBannerAd();
			}
			else
			{
				this.isShowSelfBanner = true;
				this.ShowSelfBottmBanner();
			}
			this.isBannerShow = true;
		}
	}

	public void HideBannerAd()
	{
		Debug.Log("-------------------------隐藏 底部横条广告-------------");
		if (this.isShowSelfBanner)
		{
			this.selfBannerAd_Image.SetActive(false);
			this.isShowSelfBanner = false;
		}
		else
		{
			AdUtil.Instance.HiddenBottomBanner();
		}
		this.isBannerShow = false;
	}

	public void ShowClueAd(bool isDisplayForced = false)
	{
		Debug.Log("-------------------------显示 中间方形广告-------------Timescale=0");
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			// The backdrop is shown in both branches, and its Button sends taps to Btn_BgTouch,
			// which closes the ad.
			this.selfClueObj.SetActive(true);
			if (AdUtil.Instance.IsCubeAdReady())
			{
				AdUtil.Instance.ShowCubeAd();
			}
			else
			{
				this.isShowSelfClueAd = true;
				this.ShowSelfCenterBanner();
			}
		}
	}

	public void HideClueAd()
	{
		Debug.Log("-------------------------隐藏 中间方形广告-------------Timescale=1");
		// Both branches hide the backdrop and promo image and clear the flag; only the network
		// branch also asks AdUtil to hide its center ad.
		if (this.isShowSelfClueAd)
		{
			this.selfClueObj.SetActive(false);
			this.selfClueAd_Image.gameObject.SetActive(false);
			this.isShowSelfClueAd = false;
		}
		else
		{
			this.selfClueObj.SetActive(false);
			this.selfClueAd_Image.gameObject.SetActive(false);
			this.isShowSelfClueAd = false;
			AdUtil.Instance.HiddenCenterBanner();
		}
	}

	public void ShowInterstitialAd_WaitTime(bool isDisplayForced = false)
	{
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			AdUtil.Instance.ShowInterstitialAd_WaitTime();
		}
	}

	public void ShowInterstitialAd(bool isDisplayForced = false)
	{
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			AdUtil.Instance.ShowInterstitialAd();
		}
	}

	public void ShowRewardAd(Action<bool> action, bool isDisplayForced = false)
	{
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			AdUtil.Instance.ShowRewardAd(action);
		}
	}

	public bool IsRewardAdOk()
	{
		return AdUtil.Instance.IsRewardAdOk();
	}

	public void ShowRewardAd2(bool isDisplayForced = false)
	{
		if (!AdUtil.IsBuyAd || isDisplayForced)
		{
			AdUtil.Instance.ShowRewardAd2();
		}
	}

	private void ShowSelfBottmBanner()
	{
		this.selfBannerAd_Image.SetActive(true);
		// Next's upper bound is exclusive, so with three sprites the index is 0, 1 or 2. An empty
		// array yields 0 and the indexing throws. The index is kept for the click handler.
		int index = new System.Random().Next(0, this.m_BottmBannerSprite.Length);
		this.selfBannerAd_Image.sprite = this.m_BottmBannerSprite[index];
		this.BottmbannerIndex = index;
	}

	private void ShowSelfCenterBanner()
	{
		this.selfClueAd_Image.gameObject.SetActive(true);
		int index = new System.Random().Next(0, this.m_CenterBannerSprite.Length);
		this.selfClueAd_Image.sprite = this.m_CenterBannerSprite[index];
		this.CenterbannerIndex = index;
	}

	private void Btn_SelfBottmBanner()
	{
		string url = "https://play.google.com/store/apps/details?id=";
		// Indexes 0 to 2 each map to one store page, so the order of m_BottmBannerSprite must
		// follow this mapping.
		if (this.BottmbannerIndex == 0)
		{
			url += "com.norvario.room17.ggplay";
		}
		else if (this.BottmbannerIndex == 1)
		{
			url += "com.norvario.room14.ggplay";
		}
		else if (this.BottmbannerIndex == 2)
		{
			url += "com.norvario.room12.ggplay";
		}
		Application.OpenURL(url);
	}

	private void Btn_SelfCenterBanner()
	{
		string url = string.Empty;
		// Same mapping as the bottom banner, applied to the order of m_CenterBannerSprite.
		if (this.CenterbannerIndex == 0)
		{
			url = "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay";
		}
		else if (this.CenterbannerIndex == 1)
		{
			url = "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay";
		}
		else if (this.CenterbannerIndex == 2)
		{
			url = "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay";
		}
		Application.OpenURL(url);
	}

	public void Btn_BgTouch()
	{
		Debug.Log("-------------------------方形广告背景 空白背景 点击 ------");
		this.HideClueAd();
	}

	public bool CanShowPause()
	{
		// Pausing is allowed only when no purchase is in progress, no interstitial is flagged, and
		// TTAdsMgr reports that its init is done.
		bool result = true;
		if (IAPManager.Instance.m_IsPurchasing)
		{
			result = false;
		}
		if (AdManager.Instance.m_IsInterstitial)
		{
			result = false;
		}
		if (!TTAdsMgr.Instance.IsInitOk)
		{
			result = false;
		}
		return result;
	}

	public Image selfClueObj;

	public Image selfClueAd_Image;

	public Image selfBannerAd_Image;

	public Sprite[] m_BottmBannerSprite;

	public Sprite[] m_CenterBannerSprite;

	public bool m_IsRewardRing;

	public bool m_IsInterstitial;

	private int BottmbannerIndex;

	private int CenterbannerIndex;

	private int bottmBannerShowCount;

	/// <summary>
	/// True while the promo image stands in for the network bottom banner.
	/// </summary>
	private bool isShowSelfBanner;

	private bool isShowSelfClueAd;

	private bool isBannerShow;

	private float attackTimer;
}
