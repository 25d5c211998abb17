/*
 * Builds a favorites source from the children of each shortcut root, turning each subtree into
 * favorites and marking those whose IDs are in ListSelectedIDs. Set ListSelectedIDs before calling
 * ImportCommonFavorites: the IDs are loaded into a lookup dictionary for the recursion, and
 * selected favorites are collected so their selection can be evaluated upward once the tree
 * exists. Both temporary collections are emptied afterwards.
 */
using System;
using System.Collections.Generic;
using RenmeVio.Core;

namespace RenmeVio.ImportExport
{
    internal static class CommonFavoritesImporter
    {


        public static List<Guid> ListSelectedIDs
        {
            get
            {
                return _listSelectedIDs;
            }

            set
            {
                _listSelectedIDs = value;
            }
        }
        static List<Guid> _listSelectedIDs = new List<Guid>();
        static Dictionary<Guid, Guid> _dictSelectedIDs = new Dictionary<Guid, Guid>();

        static List<Favorite> _listSelectedFavorites = new List<Favorite>();


        public static FavoritesSource ImportCommonFavorites()
        {
            _dictSelectedIDs.Clear();
            foreach (Guid id in _listSelectedIDs)
            {
                // Add throws if ListSelectedIDs contains the same ID twice.
                _dictSelectedIDs.Add(id, id);
            }

            _listSelectedFavorites.Clear();
            FavoritesSource rFolder = new FavoritesSource(RenmeVio.Localization.
                CulturedStringManager.Source.FavSource_RecommendedWebsites);
            List<Shortcut> listCommonRoots = new List<Shortcut>(RenmeVio.Data.DataManager.ShortcutRoots);

            Favorite fav;
            foreach (Shortcut commonRoot in listCommonRoots)
            {
                // The roots themselves get no favorite; only their children and descendants do.
                foreach (Shortcut commonChild in commonRoot.Children)
                {
                    fav = CreateFavorite(commonChild);
                    if (fav != null)
                        rFolder.AddFavorite(fav);
                }
            }

            // Only the top-level favorites are sorted by name; nested children keep their shortcut
            // order.
            rFolder.Favorites.Sort((Favorite a, Favorite b)
                =>{
                    return a.Name.CompareTo(b.Name);
                });

            // Deferred until here because a favorite is marked before its parent exists, so upward
            // evaluation needs the finished tree.
            foreach (Favorite favSelected in _listSelectedFavorites)
            {
                favSelected.EvalSelectionUp();
            }

            _dictSelectedIDs.Clear();
            _listSelectedFavorites.Clear();
            return rFolder;
        }


        /// <summary>
        /// Recursive: children are built first, so a user-owned shortcut survives only if some
        /// descendant survives, e.g. a user-owned folder holding only user-owned leaves returns
        /// null.
        /// </summary>
        private static Favorite CreateFavorite(Shortcut aShortcut)
        {
            List<Favorite> listChildFavs = new List<Favorite>();
            Favorite favChild;
            foreach (Shortcut sctChild in aShortcut.Children)
            {
                favChild = CreateFavorite(sctChild);
                if (favChild != null)
                    listChildFavs.Add(favChild);
            }

            if ((!aShortcut.IsUserOwned) || (listChildFavs.Count > 0))
            {
                Favorite fav = new Favorite(string.Empty, string.Empty);
                fav.ShortcutBase = aShortcut;
                if (_dictSelectedIDs.ContainsKey(aShortcut.Id))
                {
                    fav.SetIsSelectedPlain(true);

                    //Save ID's to win selection after node recreation
                    _listSelectedFavorites.Add(fav);
                }

                foreach (Favorite favListChild in listChildFavs)
                {
                    fav.AddChild(favListChild);
                }

                return fav;
            }

            return null;
        }

    }

}
