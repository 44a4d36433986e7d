/*
 * Moves the player between levels and packs using PackConfigManager's current pack and level
 * indexes, and saves the level index to user settings. LoadNextLevel first tries the next level in
 * the current pack. Failing that, it declares the game won on the last pack, or tries the first
 * level of the next pack if that pack is open. It calls the handlers for a win, a locked pack, or
 * a target level that is neither open nor complete. Levels at a full index of 5 or more are
 * reached after a video ad, whose callback loads the level held in _nextLevel.
 */
using System;

using EscapeEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

//-----------------------------------------------
// LevelHelper: Handling game queue and transition between levels
//-----------------------------------------------
namespace EscapeEngine
{
	public class LevelHelper
	{
		private GameLevel _nextLevel;
		private GamePack _nextPack { get; set; }
		private UILogic.AlertUIController _alertUIController { get; set; }

		public void StartLevel()
		{
			StartLevel(PackConfigManager.Instance.ActualLevelIndex);
		}

		public void LoadNextLevel(Action winGameHandler, Action lockPackHandler, Action failHandler, GameObject loadLevelPrefab)
		{
			int actualLevelIdex = PackConfigManager.Instance.ActualLevelIndex;

			// A next level exists in this pack while the index is below count minus one. With 4
			// levels, index 2 moves to level 3, while index 3 falls through to the pack checks
			// below.
			if (PackConfigManager.Instance.GetActualPack() != null
				&& actualLevelIdex < PackConfigManager.Instance.GetActualPack().GetLevelsCount() - 1)
			{
				GameLevel nextLevel = PackConfigManager.Instance.GetActualPack().GetLevelByIndex(actualLevelIdex + 1);

				if (nextLevel.CurrentLevelState == LevelState.Level_Complete || nextLevel.CurrentLevelState == LevelState.Level_Open) 
				{
					PackConfigManager.Instance.ActualLevelIndex = actualLevelIdex + 1;

					loadLevelPrefab.SetActive(true);
					
					int fullIndex = PackConfigManager.Instance.GetFullIndexBySceneName(nextLevel.LevelSceneName);

					// With fullIndex 5 or more, the target is stored in _nextLevel so
					// ApplicationLoadLevel can load it once the ad finishes; a level at fullIndex
					// 4 loads immediately.
					if (fullIndex >= 5) 
					{
						_nextLevel = nextLevel;
						VideoAd.ShowAd(ApplicationLoadLevel);
					} 
					else
					{
						SceneManager.LoadScene(nextLevel.LevelSceneName);
					}
				}
				else if (failHandler != null)
				{
					failHandler();
				}

				return;
			}

			// This is reached only from the last level of a pack, so being on the last pack here
			// means the whole game is finished.
			if (PackConfigManager.Instance.ActualPackIndex == PackConfigManager.Instance.GetPacksCount() - 1)
			{
				if (winGameHandler != null)
				{
					winGameHandler();
				}

				loadLevelPrefab.SetActive(false);

				return;
			}

			// The indexes are advanced before the scene loads, so the new scene sees pack index
			// plus one and level 0.
			if (PackConfigManager.Instance.GetPackByIndex(PackConfigManager.Instance.ActualPackIndex + 1).IsPackOpen)
			{
				GameLevel nextLevel = PackConfigManager.Instance.GetPackByIndex(PackConfigManager.Instance.ActualPackIndex + 1).GetLevelByIndex(0);
				
				if(nextLevel.CurrentLevelState == LevelState.Level_Complete || nextLevel.CurrentLevelState == LevelState.Level_Open)
				{
					PackConfigManager helper = PackConfigManager.Instance;

					
					loadLevelPrefab.SetActive(true);
					
					helper.ActualLevelIndex = 0;
					helper.ActualPackIndex = PackConfigManager.Instance.ActualPackIndex + 1;

					int fullIndex = PackConfigManager.Instance.GetFullIndexBySceneName(nextLevel.LevelSceneName);

					if (fullIndex >= 5) 
					{
						_nextLevel = nextLevel;
						VideoAd.ShowAd(ApplicationLoadLevel);
					} 
					else
					{
						SceneManager.LoadScene(nextLevel.LevelSceneName);
					}
				}
				else if (failHandler != null)
				{
					failHandler();
				}
			}
			else
			{
				if (lockPackHandler != null)
				{
					lockPackHandler();
				}
				loadLevelPrefab.SetActive(false);
			}
		}

		private void LoadSceneAtPackFromGame()
		{
			DownloadPack.LoadSceneAtPackFromGame(_nextPack, _nextLevel.LevelSceneName, null, _alertUIController);            
		}

		private void ApplicationLoadLevel()
		{
			SceneManager.LoadScene(_nextLevel.LevelSceneName);    
		}

		/// <summary>
		/// Sets the level index first, so GetActualLevel returns the level for this index when its
		/// scene is loaded.
		/// </summary>
		public void StartLevel(int index)
		{
			PackConfigManager.Instance.ActualLevelIndex = index;

			Debug.Log("start level with level index = "+index);

			GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.OnLevel);
			SceneManager.LoadScene(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
		}

		public void WinLevel()
		{
			PackConfigManager.Instance.CompleteLevel();
		}

		/// <summary>
		/// Restores the saved level index and item count. Setting CollectedItemsCount clamps the
		/// value, writes UserData back and raises the item events.
		/// </summary>
		public void LoadUserData()
		{
			UserData settingsData = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));

			PackConfigManager.Instance.ActualLevelIndex = settingsData.SavedLevelIndex;

			GameManager.Instance.CollectedItemsCount = settingsData.CollectedItems;
		}

		public void SaveUserData()
		{
			UserData settingsData = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
			settingsData.SavedLevelIndex = PackConfigManager.Instance.ActualLevelIndex;
			SettingsSystem.UserSettings.Set(settingsData);
		}
	}
}
