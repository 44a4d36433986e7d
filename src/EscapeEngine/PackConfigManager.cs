/*
 * Keeps the level packs and the indices of the actual pack and level in a lazily created
 * singleton. The pack list is loaded once through UserSettings. Unlocking a pack or completing a
 * level changes LevelState values in place, then writes the whole list back. A full index numbers
 * every level across all packs in order. GetFullIndex converts a pack and level pair into a full
 * index, and the two SetActual methods convert back, so a caller sets both actual indices from one
 * full index.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using SettingsSystem;

//-----------------------------------------------
// PackConfigManager: the packs of levels and their states, saved through UserSettings
//-----------------------------------------------
namespace EscapeEngine
{
	[Serializable]
	public class GameLevel
	{
		[XmlAttribute("LevelName")]
		public string LevelName;
		[XmlAttribute("LevelSceneName")]
		public string LevelSceneName;
		[XmlAttribute("CurrentLevelState")]
		public LevelState CurrentLevelState;
	}

	[Serializable]
	public class GamePack
	{
		[XmlAttribute("PackName")]
		public string PackName;
		[XmlAttribute("IsPackOpen")]
		public bool IsPackOpen;
		/// <summary>
		/// XmlElement writes each level as a GameLevel element directly inside the pack element,
		/// with no wrapping list element.
		/// </summary>
		[XmlElement("GameLevel")]
		public List<GameLevel> Levels;

		public int GetLevelsCount()
		{
			return Levels.Count;
		}

		public GameLevel GetLevelByIndex(int index)
		{
			return Levels[index];
		}
	}

	public class PackConfigManager
	{
		private static PackConfigManager _instance;

		private List<GamePack> _packs;
		/// <summary>
		/// -1 means nothing is chosen yet; GetActualPack and GetActualLevel then return null.
		/// </summary>
		private int _actualPackIndex = -1;
		private int _actualLevelIndex = -1;

		#region Properties
		public static PackConfigManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PackConfigManager();
				}

				return _instance;
			}
		}

		public int ActualPackIndex
		{
			get { return _actualPackIndex; }
			set { _actualPackIndex = value; }
		}

		public int ActualLevelIndex
		{
			get { return _actualLevelIndex; }
			set { _actualLevelIndex = value; }
		}
		#endregion

		private PackConfigManager()
		{
			// Settings caches and returns this same list object, so the states changed here are
			// exactly what Save later writes.
			_packs = (List<GamePack>)UserSettings.Get(typeof(List<GamePack>));
		}

		public int GetPacksCount()
		{
			return _packs.Count;
		}

		public GamePack GetPackByIndex(int index)
		{
			return _packs[index];
		}

		public GamePack GetActualPack()
		{
			return _actualPackIndex >= 0 && _actualPackIndex < _packs.Count ? _packs[_actualPackIndex] : null;
		}

		public GameLevel GetActualLevel()
		{
			GamePack pack = GetActualPack();

			if (pack == null || _actualLevelIndex < 0 || _actualLevelIndex >= pack.GetLevelsCount())
			{
				return null;
			}

			return pack.GetLevelByIndex(_actualLevelIndex);
		}

		/// <summary>
		/// Every Level_Lock level in the pack becomes Level_Close, and the first level goes from
		/// Level_Close to Level_Open so play can start. A first level that is already open or
		/// complete keeps its state. A pack with no levels throws at GetLevelByIndex(0).
		/// </summary>
		public void UnlockPack(int index)
		{
			GamePack pack = _packs[index];
			pack.IsPackOpen = true;

			foreach (GameLevel level in pack.Levels)
			{
				if (level.CurrentLevelState == LevelState.Level_Lock)
				{
					level.CurrentLevelState = LevelState.Level_Close;
				}
			}

			if (pack.GetLevelByIndex(0).CurrentLevelState == LevelState.Level_Close)
			{
				pack.GetLevelByIndex(0).CurrentLevelState = LevelState.Level_Open;
			}

			Save();
		}

		/// <summary>
		/// Pack1 to Pack3 map to pack indices 1 to 3, so index 0 is never unlocked here; any other
		/// purchase type does nothing.
		/// </summary>
		public void UnlockPack(PurchaseIDType type)
		{
			switch (type)
			{
				case PurchaseIDType.Pack1:
					UnlockPack(1);
					break;
				case PurchaseIDType.Pack2:
					UnlockPack(2);
					break;
				case PurchaseIDType.Pack3:
					UnlockPack(3);
					break;
			}
		}

		/// <summary>
		/// Completes the actual level and opens the next one, or the first level of the next pack when that pack is open.
		/// </summary>
		public void CompleteLevel()
		{
			// Needs a valid actual pack and level; if either index is unset, GetActualLevel
			// returns null and this line throws.
			GetActualLevel().CurrentLevelState = LevelState.Level_Complete;

			GameLevel next = null;

			if (_actualLevelIndex + 1 < GetActualPack().GetLevelsCount())
			{
				next = GetActualPack().GetLevelByIndex(_actualLevelIndex + 1);
			}
			else if (_actualPackIndex + 1 < _packs.Count && _packs[_actualPackIndex + 1].IsPackOpen)
			{
				next = _packs[_actualPackIndex + 1].GetLevelByIndex(0);
			}

			// Only a Level_Close level is opened, so a next level that is locked, hidden or
			// already complete keeps its state.
			if (next != null && next.CurrentLevelState == LevelState.Level_Close)
			{
				next.CurrentLevelState = LevelState.Level_Open;
			}

			Save();
		}

		public List<GameLevel> GetFullLevelList()
		{
			List<GameLevel> levels = new List<GameLevel>();

			foreach (GamePack pack in _packs)
			{
				levels.AddRange(pack.Levels);
			}

			return levels;
		}

		/// <summary>
		/// Example: with packs of 5 and 8 levels, pack 1 level 2 gives 2 + 5 = 7.
		/// </summary>
		public int GetFullIndex(int packIndex, int levelIndex)
		{
			for (int i = 0; i < packIndex; i++)
			{
				levelIndex += _packs[i].GetLevelsCount();
			}

			return levelIndex;
		}

		public int GetFullIndexBySceneName(string sceneName)
		{
			return GetFullLevelList().FindIndex(level => level.LevelSceneName == sceneName);
		}

		/// <summary>
		/// Sets only the pack index. With packs of 5 and 8 levels, full index 7 passes pack 0 (7 ≥
		/// 5), becomes 2 and stops at pack 1. An index past all levels leaves the pack index
		/// unchanged.
		/// </summary>
		public void SetActualPackByFullIndex(int fullIndex)
		{
			for (int i = 0; i < _packs.Count; i++)
			{
				if (fullIndex < _packs[i].GetLevelsCount())
				{
					_actualPackIndex = i;
					return;
				}

				fullIndex -= _packs[i].GetLevelsCount();
			}
		}

		/// <summary>
		/// Sets only the level index, using the same walk (full index 7 gives level 2), so call
		/// SetActualPackByFullIndex as well.
		/// </summary>
		public void SetActualIndexByFull(int fullIndex)
		{
			for (int i = 0; i < _packs.Count && fullIndex >= _packs[i].GetLevelsCount(); i++)
			{
				fullIndex -= _packs[i].GetLevelsCount();
			}

			_actualLevelIndex = fullIndex;
		}

		public int GetLastCompletedFullLevelIndex()
		{
			// Returns 0 both when no level is complete and when only the first level is.
			int index = GetFullLevelList().FindLastIndex(level => level.CurrentLevelState == LevelState.Level_Complete);

			return index < 0 ? 0 : index;
		}

		/// <summary>
		/// Writes the whole pack list to the user settings file and refreshes the settings cache.
		/// </summary>
		private void Save()
		{
			UserSettings.Set(_packs);
		}
	}
}
