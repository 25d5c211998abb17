using System;
using System.Collections.Generic;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;
using RenmeVio.Data.Utilities;

namespace RenmeVio.Data
{
	/// <summary>
	/// Holds the banners visible to the current user, keyed by banner id, rebuilt as a whole by
	/// CreateViewBanners.
	/// </summary>
	public class BannerManager
	{
		/// <summary>
		/// dictionary of all Banners, key is Banner ID
		/// </summary>
		private Dictionary<Guid, Banner> _banners;

		/// <summary>
		/// all banners
		/// </summary>
		public Dictionary<Guid, Banner> AllBanners
		{
			get { return _banners; }
			set { _banners = value; }
		}

		private static BannerManager _current;

		/// <summary>
		/// gets current BannerManager object 
		/// (SingleToneptrn)
		/// </summary>
		public static BannerManager Current
		{
			get
			{
				// Created lazily on first access and shared after that.
				if (_current == null)
					_current = new BannerManager();
				return _current;
			}
		}

		/// <summary>
		/// ctor
		/// </summary>
		public BannerManager()
		{
			_banners = new Dictionary<Guid, Banner>();
		}

		/// <summary>
		/// creates list of banners
		/// </summary>
		/// <param name="bnDataList">banners list</param>
		/// <param name="aCurUser">current user</param>
		/// <param name="aInstallationOwnerID">installation creator ID</param>
		internal void CreateViewBanners(List<Banners> bnDataList, Users aCurUser, Guid aInstallationOwnerID)
		{
			Dictionary<Guid, Banner> viewAllBanners = new Dictionary<Guid, Banner>();

			//create ViewBanners list
			Banner newViewBanner;
			foreach (Banners banner in bnDataList)
			{
				//check visibility
				if (banner.ObjectState == -1 ||
					(!GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, banner.UserCreate)))
					continue;

				//create ViewBanner with copying ids
				if (!viewAllBanners.ContainsKey(banner.ObjectID))
				{
					newViewBanner = new Banner();
					newViewBanner.DateCreate = banner.DateCreate;
					newViewBanner.DisplaySeconds = banner.BannersDisplayTime;
					newViewBanner.Id = banner.ObjectID;
					newViewBanner.ImageData = banner.BannersImage;
					newViewBanner.IsUserOwned = GeneralUtility.IsUserOwned(banner, aCurUser.ObjectID);
					// A banner with no order gets 1.
					newViewBanner.Order =
						banner.BannersOrder.HasValue
                            ? banner.BannersOrder.Value
                            : 1;
					newViewBanner.ToolTip = banner.BannersCaption;
					newViewBanner.Url = banner.BannersURL;
					newViewBanner.Location = LocationManager.GetLocation(banner.BannersLocationID);
					newViewBanner.DateStart = banner.BannersDateStart;
					newViewBanner.DateEnd = banner.BannersDateStop;
					if (banner.BannersOrder != null)
						newViewBanner.Order = banner.BannersOrder.Value;

					viewAllBanners.Add(newViewBanner.Id, newViewBanner);
				}
			}

			// The whole dictionary is replaced only after the new one is built, so readers never
			// see a half-filled set. When ObjectIDs repeat, the first visible entry wins.
			_banners = viewAllBanners;
		}

		#region read methods

		/// <summary>
		/// returns corresponding banner to guid id
		/// </summary>
		public Banner GetBanner(Guid bannerID)
		{
			// An unknown id gives null, not an exception.
			if(_banners.ContainsKey(bannerID))
				return _banners[bannerID];
			return null;
		}
		#endregion
	}
}
