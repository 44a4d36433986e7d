/*
 * UI states for mini menus, pack buttons, the all-in package offer and level scroll items;
 * AllInPackageUIController switches on UIPackageInState.
 */
namespace EscapeEngine.UILogic
{
	public enum UIMiniMenuState
	{
		state_Close,
		state_Loading,
		state_Purchased,
		state_Error,
		state_InternetError,
		state_DownloadPackError
	}

	public enum UIPackState
	{
		pack_Lock,
		pack_Purchased,
		pack_Downloading,
		pack_PauseDownloading,
		pack_FailDownloading
	}

	public enum UIPackageInState
	{
		packageIn_Lock,
		packageIn_Purchased
	}

	public enum UIScrollItemState
	{
		item_Close,
		item_Open,
		item_Complete,
		item_Lock,
		item_Hidden
	}

	public enum UIItemTypes
	{
	}
}
