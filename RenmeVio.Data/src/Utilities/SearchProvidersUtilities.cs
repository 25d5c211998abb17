using System;
using System.Collections.Generic;
using RenmeVio.LORRAVAN;
using RenmeVio.Core;

namespace RenmeVio.Data.Utilities
{
    /// <summary>
    /// Search providers have no manager in this part (the view list lives in RenmeVio.Core's
    /// SearchProviderManager), so both directions of their mapping are here.
    /// </summary>
    internal static class SearchProvidersUtilities
    {
        /// <summary>
        /// Copies a search provider into its storage record; the creation date comes from the
        /// provider, the edit date is now in UTC, and creator and editor are the given user.
        /// </summary>
        public static void FillData(SearchProvider aSearchProvider, ref SearchProviders sp, Users aUser)
        {
            sp.DateCreate = aSearchProvider.DateCreate;
            sp.DateEdit = DateTime.UtcNow;

            sp.ObjectID = aSearchProvider.Id;
            sp.SearchProvidersCaption = aSearchProvider.Name;
            sp.SearchProvidersLink = aSearchProvider.Url;
            sp.SearchProvidersIcon = aSearchProvider.Icon != null ? aSearchProvider.Icon.Id : (Guid?)null;
            sp.SearchProvidersDefault = aSearchProvider.IsQuickByDefault;

            if (aUser != null)
            {
                sp.UserCreate = aUser.ObjectID;
                sp.UserEdit = aUser.ObjectID;
            }
        }

        /// <summary>
        /// Builds the view providers the user may see, keyed by id; deleted records are skipped and
        /// the first record of an id wins.
        /// </summary>
        internal static Dictionary<Guid, SearchProvider> CreateViewSearchProviders(List<SearchProviders> spDataList, Users aCurUser, Guid aInstallationOwnerID, IconManager icoManager)
        {
            Dictionary<Guid, SearchProvider> searchProviders = new Dictionary<Guid, SearchProvider>();
            foreach (SearchProviders dataObj in spDataList)
            {
                if (dataObj.ObjectState == -1 || searchProviders.ContainsKey(dataObj.ObjectID) ||
                    !GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, dataObj.UserCreate))
                    continue;

                SearchProvider sp = new SearchProvider(dataObj.ObjectID, dataObj.SearchProvidersCaption, dataObj.SearchProvidersLink);
                sp.DateCreate = dataObj.DateCreate;
                sp.IsUserOwned = GeneralUtility.IsUserOwned(dataObj, aCurUser.ObjectID);
                sp.IsQuickByDefault = dataObj.SearchProvidersDefault;
                if (dataObj.SearchProvidersIcon != null)
                    sp.Icon = icoManager.GetIcon(dataObj.SearchProvidersIcon.Value);

                searchProviders.Add(sp.Id, sp);
            }
            return searchProviders;
        }
    }
}
