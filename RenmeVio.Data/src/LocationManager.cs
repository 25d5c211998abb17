using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;

namespace RenmeVio.Data
{
	/// <summary>
	/// Manages locations
	/// </summary>
	public static class LocationManager
	{
		/// <summary>
		/// The root is replaced by each CreateViewLocations call, so references taken from
		/// LocationRoot before a rebuild keep pointing at the old tree.
		/// </summary>
		private static Location _locRoot;
		/// <summary>
		/// Gets the root location
		/// </summary>
		public static Location LocationRoot
		{
			get
			{
				return LocationManager._locRoot;
			}
		}

		private static Dictionary<Guid, Location> _allLocations;
		/// <summary>
		/// Gets a dictionary containing all locations
		/// </summary>
		public static Dictionary<Guid, Location> AllLocations
		{
			get { return LocationManager._allLocations; }
			set { LocationManager._allLocations = value; }
		}

		static LocationManager()
		{
			_locRoot = new Location();  // Root
			_allLocations = new Dictionary<Guid, Location>();
		}

		/// <summary>
		/// Gets a specified location from the internal registry
		/// </summary>
		/// <param name="locID">ID of the location</param>
		/// <returns></returns>
		public static Location GetLocation(Guid locID)
		{
			// An unknown ID falls back to the root rather than returning null, so callers cannot
			// tell a missing location from the root itself.
			if (_allLocations.ContainsKey(locID))
				return _allLocations[locID];
			else
				return _locRoot;
		}

		/// <summary>
		/// Creates a location tree from flat location data
		/// </summary>
		/// <param name="locDataList">Flat location data</param>
		internal static void CreateViewLocations(List<Locations> locDataList)
		{
			// Caching
			Dictionary<Guid, Location> locTreeCache = new Dictionary<Guid, Location>();	// location GUID -> Location object
			Dictionary<Guid, List<Location>> lookForParentCache = new Dictionary<Guid, List<Location>>(); // location GUID -> list of Locations

			List<Location> rootCandidates = null;

			foreach (Locations curLocData in locDataList)
			{
				// Skip location data whose state is -1
				if (curLocData.ObjectState == -1) continue;

				// Check if we have already a built location
				// for this Location ID
				Location curLocTree = null;
				// A child can only attach directly when its parent appeared earlier in the list;
				// otherwise it waits in lookForParentCache until the parent arrives.
				if (curLocData.LocationParentID != null)
				{
					Guid locParentID = (Guid)curLocData.LocationParentID;
					if (locTreeCache.ContainsKey(locParentID))
						curLocTree = locTreeCache[locParentID];
				}

				// Create a new Location
				Location curLoc = new Location(curLocData.ObjectID, curLocData.LocationCaption, curLocTree);

				// Add the location to allLocations dictionary
				if(!locTreeCache.ContainsKey(curLoc.Id))
					locTreeCache.Add(curLoc.Id, curLoc);

				// A parent was not found, so put the current
				// child into already found parents
				if (curLocTree == null)
				{
					List<Location> lp = null;

					// Children of the same missing parent share one waiting list, so a parent
					// arriving later adopts all of them at once.
					if (curLocData.LocationParentID != null)	// has a parent
					{
						Guid locParentID = (Guid)curLocData.LocationParentID;

						// Add the current location temporarily
						// to wait for the right parent
						if (lookForParentCache.ContainsKey(locParentID))
							lp = lookForParentCache[locParentID];
						else
						{
							lp = new List<Location>();
							lookForParentCache.Add(locParentID, lp);
						}
					}
					else										// does not have a parent
					{											// -> it is possible a root location						
						// Each parentless record replaces rootCandidates with a fresh list, so
						// only the last parentless location is kept as a candidate.
						lp = new List<Location>();
						rootCandidates = lp;
					}

					lp.Add(curLoc);	// awaits parent
				}

				// Runs for every new location, including one that just attached to its parent, so
				// waiting children are adopted whichever way the current location was placed.
				if (lookForParentCache.ContainsKey(curLoc.Id))
				{
					// Current location object has sub locations

					// Look for sublocs
					var subLocsCurLoc = lookForParentCache[curLoc.Id];
					foreach (Location subLoc in subLocsCurLoc)
					{
						// We will add sub loc to cur loc
						// because cur loc is the parent
						curLoc.AddSublocation(subLoc);
					}
					// Remove curLoc.Id from cache
					lookForParentCache.Remove(curLoc.Id);
				}

			} // end of foreach (Locations curLocData in locDataList)

			// If no parentless location was seen, the root is a fresh empty Location; entries left
			// in lookForParentCache whose parent never appeared stay detached from the tree but
			// remain in AllLocations.
			_locRoot = new Location();
			if (rootCandidates != null && rootCandidates.Count == 1)
			{
				_locRoot = rootCandidates[0];
			}

			// Save the dictionary with all locations to LocationManager
			_allLocations = locTreeCache;
		}
	}
}
