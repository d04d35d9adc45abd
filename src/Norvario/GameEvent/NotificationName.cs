/*
 * Two notification names: language refresh and price refresh.
 */
namespace Norvario.SDK
{
	//通知名
	public enum NotificationName
	{
		RefreshLanguage,
		RefreshPrice
	}
}
