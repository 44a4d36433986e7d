/*
 * Drives a download status widget from one of four states. SetUIState hides the object in the
 * default state; otherwise it activates it and swaps the icon, caption and labels.
 * SetDownloadingValueStatus writes a percentage into the status label, which is enabled only in
 * the pause and download states.
 */
using UnityEngine;

public class DownloadStatusUIController : MonoBehaviour {
	
	public enum DownloadStatus{
		state_Default,
		state_Pause,
		state_Download,
		state_Retry
	}
	
	[SerializeField]private UISprite iconStatus;
	[SerializeField]private UILabel caption;
	[SerializeField]private UILabel statusLabel;
	[SerializeField]private UILabel failLabel;
	
	public void SetUIState (DownloadStatus currentStatus)
	{
		switch (currentStatus) 
		{
		case DownloadStatus.state_Default:
			gameObject.SetActive(false);
			break;
		case DownloadStatus.state_Pause:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			iconStatus.spriteName = "download_play";
			caption.text = Localization.Get("downloading_pause");
			caption.enabled = true;
			statusLabel.enabled = true;
			failLabel.enabled = false;
			break;
		case DownloadStatus.state_Download:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			iconStatus.spriteName = "download_pause";
			caption.text = Localization.Get("downloading");
			caption.enabled = true;
			statusLabel.enabled = true;
			failLabel.enabled = false;
			break;
		case DownloadStatus.state_Retry:
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			iconStatus.spriteName = "download_retry";
			caption.text = Localization.Get("downloading_fail");
			// In the retry state the caption text is set but the caption is disabled, so only the
			// icon and the fail label show.
			caption.enabled = false;
			statusLabel.enabled = false;
			failLabel.enabled = true;
			break;
		}
	}
	
	public void SetDownloadingValueStatus (int value)
	{
		// Out-of-range input is pinned: -5 shows "0%" and 150 shows "100%".
		value = Mathf.Clamp(value, 0, 100);
		statusLabel.text = value.ToString() + "%";
	}
}
