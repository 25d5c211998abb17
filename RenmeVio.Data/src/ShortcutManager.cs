using System;
using System.Collections.Generic;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;
using RenmeVio.Data.Utilities;

namespace RenmeVio.Data
{
	public class ShortcutManager
	{
		/// <summary>
		/// dictionary of shortcut roots, key is the root id
		/// </summary>
		private Dictionary<Guid, Shortcut> _dictAllShortcutRoots;

		/// <summary>
		/// dictionary of all shortcuts, key is shortcut id
		/// </summary>
		private Dictionary<Guid, Shortcut> _dictAllShortcuts;

		/// <summary>
		/// gets the dictionary of all shortcut roots, key is shortcut id
		/// </summary>
		public Dictionary<Guid, Shortcut> AllShortcutRoots
		{
			get { return _dictAllShortcutRoots; }
			set { _dictAllShortcutRoots = value; }
		}

		/// <summary>
		/// gets the dictionary of all shortcuts, key is shortcut id
		/// </summary>
		public Dictionary<Guid, Shortcut> AllShortcuts
		{
			get { return _dictAllShortcuts; }
			set { _dictAllShortcuts = value; }
		}

		private static ShortcutManager _current;

		/// <summary>
		/// gets current ShortcutManager object 
		/// (SingleToneptrn)
		/// </summary>
		public static ShortcutManager Current
		{
			get
			{
				if (_current == null)
					_current = new ShortcutManager();
				return _current;
			}
		}

		/// <summary>
		/// ctor
		/// </summary>
		public ShortcutManager()
		{
			_dictAllShortcutRoots = new Dictionary<Guid, Shortcut>();
			_dictAllShortcuts = new Dictionary<Guid, Shortcut>();
		}

		/// <summary>
		/// gets a shortcut root by shortcut id
		/// </summary>
		public Shortcut GetShortcutRoot(Guid aShortcutId)
		{
			if (_dictAllShortcutRoots.ContainsKey(aShortcutId))
				return _dictAllShortcutRoots[aShortcutId];
			return null;
		}

		/// <summary>
		/// gets a shortcut by shortcut id
		/// </summary>
		public Shortcut GetShortcut(Guid aShortcutId)
		{
			if (_dictAllShortcuts.ContainsKey(aShortcutId))
				return _dictAllShortcuts[aShortcutId];
			return null;
		}

		/// <summary>
		/// creates all the shortcut
		/// </summary>
		internal void CreateViewShortcuts(List<Shortcuts> shortcutsDataList, Users aCurUser, Guid aInstallationOwnerID, ref Guid locID, ref Guid lngID, LabelManager lblManager, IconManager icoManager)
		{
			Dictionary<Guid, Shortcut> scAllShortcuts;
			List<Shortcut> scRoots = GetShortcutRoots(shortcutsDataList, aCurUser, aInstallationOwnerID, locID, lngID, lblManager, icoManager, out scAllShortcuts);
			Dictionary<Guid, Shortcut> shortcutRoots = new Dictionary<Guid, Shortcut>();
			// If a root id repeats, the first root is kept.
			foreach (Shortcut shortcut in scRoots)
			{
				if (!shortcutRoots.ContainsKey(shortcut.Id))
					shortcutRoots.Add(shortcut.Id, shortcut);
			}

			// Both dictionaries are swapped in only after the full build.
			_dictAllShortcutRoots = shortcutRoots;
			_dictAllShortcuts = scAllShortcuts;
		}

		#region read methods
		/// <summary>
		/// creates <c>ViewShortcut</c> list for the given user and all relevant subshortcuts
		/// </summary>
		public static List<Shortcut> GetShortcutsForUser(List<Shortcuts> shortcutsDataList, Users aCurUser, Guid aInstallationOwnerID, LabelManager lblManager, IconManager icoManager)
		{
			// Unlike GetShortcutRoots, this applies no location or language filter, only state and
			// owner visibility.
			Dictionary<Guid, Shortcut> scAllShortcuts = new Dictionary<Guid, Shortcut>();
			Dictionary<Guid, List<Shortcut>> scNotRootCandidates = new Dictionary<Guid, List<Shortcut>>();
			List<Shortcut> scRoots = new List<Shortcut>();

			Shortcut scParent;
			Shortcut scNew;
			List<Shortcut> lstCands;
			foreach (Shortcuts shortcut in shortcutsDataList)
			{
				//check visibility
				if (shortcut.ObjectState == -1 || !GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, shortcut.UserCreate))
					continue;

				//get parent
				scParent = null;
				if (shortcut.ShortcutParentID != null)
				{
					Guid parID = shortcut.ShortcutParentID.Value;
					if (scAllShortcuts.ContainsKey(parID))
						scParent = scAllShortcuts[parID];
				}

				//create object
				scNew = GenerateViewShortcut(shortcut, aCurUser, lblManager, icoManager);

				//add to dictionaty of view shortcuts
				if (!scAllShortcuts.ContainsKey(scNew.Id))
					scAllShortcuts.Add(scNew.Id, scNew);

				// A parent that has not been seen yet (because it comes later in the list) parks
				// the child under the parent id. When the parent arrives, the block below adopts
				// the parked children. For example, with the list order C (parent P) then P
				// (root), C is parked, then P becomes a root and takes C. Children whose parent
				// never passes the filters stay parked. They are left out of the tree but are
				// still in the dictionary of all shortcuts.
				if (scParent == null)
				{
					//if this object has no parent loaded, add the object to candidates list
					if (shortcut.ShortcutParentID != null)
					{
						if (scNotRootCandidates.ContainsKey(shortcut.ShortcutParentID.Value))
							lstCands = scNotRootCandidates[shortcut.ShortcutParentID.Value];
						else
						{
							lstCands = new List<Shortcut>();
							scNotRootCandidates.Add(shortcut.ShortcutParentID.Value, lstCands);
						}
					}
					else
						lstCands = scRoots; //if object is root, add it to roots list

					lstCands.Add(scNew);
				}
				else
					//add as child to parent
					scParent.AddChild(scNew);

				//add childs in list of not root candidates who have this object as parent
				if (scNotRootCandidates.ContainsKey(scNew.Id))
				{
					List<Shortcut> objChilds = scNotRootCandidates[scNew.Id];
					foreach (Shortcut chld in objChilds)
						scNew.AddChild(chld);
					//remove item from candidates list - they are now childs of an object
					scNotRootCandidates.Remove(scNew.Id);
				}
			}

			//merge subshortcuts
			foreach (Shortcut scRoot in scRoots)
				ShortcutUtilities.MergeSubShortcuts(scRoot);

			return scRoots;
		}

		/// <summary>
		/// gets <c>ViewShortcut</c> list for the give user and all relevant subshortcuts
		/// </summary>
		internal static List<Shortcut> GetShortcutRoots(List<Shortcuts> shortcutsDataList, Users aCurUser, Guid aInstallationOwnerID, Guid locID, Guid lngID, LabelManager lblManager, IconManager icoManager,
			out Dictionary<Guid, Shortcut> aAllShortcuts)
		{
			aAllShortcuts = new Dictionary<Guid, Shortcut>();
			// Without both a location and a language, no shortcut qualifies. The result is an
			// empty list and an empty dictionary.
			if (locID == Guid.Empty || lngID == Guid.Empty)
				return new List<Shortcut>();

			//creates dictionary of locations - of all the end-locations parents
			Dictionary<Guid, Location> locations = new Dictionary<Guid, Location>();
			// Collects the given location and all of its ancestors. A shortcut bound to any
			// location on this chain passes the filter below.
			Location curLoc = LocationManager.GetLocation(locID);
			while (curLoc != null)
			{
				locations.Add(curLoc.Id, curLoc);
				curLoc = curLoc.Parent;
			}

			Dictionary<Guid, List<Shortcut>> scNotRootCandidates = new Dictionary<Guid, List<Shortcut>>();
			List<Shortcut> scRoots = new List<Shortcut>();

			Shortcut scParent;
			Shortcut scNew;
			List<Shortcut> lstCands;
			//create view shortcuts (without tree)
			foreach (Shortcuts shortcut in shortcutsDataList)
			{
				//check state
				if (shortcut.ObjectState == -1)
					continue;

				//check location and language
				if (shortcut.ShortcutLocationID != null && !locations.ContainsKey(shortcut.ShortcutLocationID.Value))
					continue;
				// A shortcut with no language passes for every language.
				if (shortcut.ShortcutLangID != null && shortcut.ShortcutLangID.Value != lngID)
					continue;

				//check visibility
				if (!GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, shortcut.UserCreate))
					continue;

				//get parent
				scParent = null;
				if (shortcut.ShortcutParentID != null)
				{
					Guid parID = shortcut.ShortcutParentID.Value;
					// Parents are looked up only among shortcuts that passed the filters above, so
					// a child of a filtered-out parent never reaches a root.
					if (aAllShortcuts.ContainsKey(parID))
						scParent = aAllShortcuts[parID];
				}

				//create object
				scNew = GenerateViewShortcut(shortcut, aCurUser, lblManager, icoManager);

				//add to dictionaty of view shortcuts
				if (!aAllShortcuts.ContainsKey(scNew.Id))
					aAllShortcuts.Add(scNew.Id, scNew);

				// The same parking of early children as in GetShortcutsForUser applies here.
				if (scParent == null)
				{
					//if this object has no parent loaded, add the object to candidates list
					if (shortcut.ShortcutParentID != null)
					{
						if (scNotRootCandidates.ContainsKey(shortcut.ShortcutParentID.Value))
							lstCands = scNotRootCandidates[shortcut.ShortcutParentID.Value];
						else
						{
							lstCands = new List<Shortcut>();
							scNotRootCandidates.Add(shortcut.ShortcutParentID.Value, lstCands);
						}
					}
					else
						lstCands = scRoots; //if object is root, add it to roots list

					lstCands.Add(scNew);
				}
				else
					//add as child to parent
					scParent.AddChild(scNew);

				//add childs in list of not root candidates who have this object as parent
				if (scNotRootCandidates.ContainsKey(scNew.Id))
				{
					List<Shortcut> objChilds = scNotRootCandidates[scNew.Id];
					foreach (Shortcut chld in objChilds)
						scNew.AddChild(chld);
					//remove item from candidates list - they are now childs of an object
					scNotRootCandidates.Remove(scNew.Id);
				}
			}

			//merge subshortcuts
			foreach (Shortcut scRoot in scRoots)
				ShortcutUtilities.MergeSubShortcuts(scRoot);

			return scRoots;
		}
		#endregion

		/// <summary>
		/// creates view shortocut from shortcut
		/// </summary>
		internal static Shortcut GenerateViewShortcut(Shortcuts shData, Users aCurUser, LabelManager lblManager, IconManager icoManager)
		{
			// Builds one view shortcut. Optional ids that are null leave the related property
			// unset.
			Shortcut result = new Shortcut(shData.ObjectID, shData.ShortcutCaption);
			if (shData.ShortcutLangID != null)
				result.Language = LanguageManager.GetLanguage(shData.ShortcutLangID.Value);
			result.IsUserOwned = GeneralUtility.IsUserOwned(shData, aCurUser.ObjectID);
			result.DateCreate = shData.DateCreate;

			//generate label objects to view shortcut
			Label tmpLabel;
			foreach (Guid labelGuid in shData.ShortcutLabelsID)
			{
				tmpLabel = lblManager.GetLabel(labelGuid);
				// Label ids unknown to the label manager are skipped without error.
				if (tmpLabel != null)
					result.AddLabel(tmpLabel);
			}

			result.Url = shData.ShortcutURL;
			result.Value = Convert.ToDouble(shData.ShortcutWeightCoef);


			if (shData.ShortcutIconID != null)
				result.Icon = icoManager.GetIcon(shData.ShortcutIconID.Value);

			if (shData.ShortcutLocationID != null)
				result.Location = LocationManager.GetLocation(shData.ShortcutLocationID.Value);

			result.DateStart = shData.ShortcutStartDate;
			result.DateEnd = shData.ShortcutStopDate;

			return result;
		}
	}
}
