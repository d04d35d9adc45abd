/*
 * Gathers the ad-network identifiers and settings as static read-only fields, grouped by network
 * prefix, for other code to read by name. Because they are static readonly rather than const,
 * callers read them at runtime instead of compiling copies in.
 */
using UnityEngine;

public class AdConst
{
	/// <summary>
	/// Integer interval for regular ads; its unit is set by the code that reads it.
	/// </summary>
	public static readonly int NormalAdCd = 240;

	public static readonly string UnityRewardPlaceId = "rewardedVideo";

	public static readonly string APP_ID = string.Empty;

	public static readonly string APPV_KEY = string.Empty;

	public static readonly string PLATP_KEY = string.Empty;

	public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

	public static readonly string AdMobAppId = "YOUR_ADMOB_APP_ID";

	public static readonly string MobBannderId = "YOUR_ADMOB_BANNER_ID";

	public static readonly string MobRectBannderId = "YOUR_ADMOB_RECT_BANNER_ID";

	public static readonly string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

	public static readonly string MobRewardAdId = "YOUR_ADMOB_REWARD_ID";

	public static readonly string VungleId = "YOUR_VUNGLE_APP_ID";

	/// <summary>
	/// Order matters to any code that picks a placement by index.
	/// </summary>
	public static readonly string[] VungleAdIds = new string[]
	{
		"YOUR_VUNGLE_DEFAULT_PLACEMENT_ID",
		"YOUR_VUNGLE_REWARD_PLACEMENT_ID"
	};

	public static readonly string GDT_AppId = "YOUR_GDT_APP_ID";

	public static readonly string GDT_BannerAdId = "YOUR_GDT_BANNER_ID";

	public static readonly string GDT_CubeAdId = "YOUR_GDT_CUBE_ID";

	public static readonly string GDT_InterestitialId = "YOUR_GDT_INTERSTITIAL_ID";

	public static readonly string TT_AdId = "YOUR_TT_APP_ID";

	public static readonly string TT_AppName = "流浪的橘猫侠_android";

	public static readonly string TT_CodeId = "YOUR_TT_CODE_ID";
}
