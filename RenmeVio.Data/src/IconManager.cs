/*
 * Builds and holds the icon view objects for one user from raw icon data records, keyed by each
 * record's ObjectID. CreateViewIcons filters the records, copies their fields into new Icon
 * objects and swaps the finished dictionary in as a whole, so readers see either the old set or
 * the new one. GetIcon and AllIcons then read from that dictionary. Current lazily creates one
 * shared instance, but the public constructor still allows separate instances with their own
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;
using RenmeVio.Data.Utilities;

namespace RenmeVio.Data
{
    public class IconManager
    {
        /// <summary>
        /// Starts empty and stays empty until CreateViewIcons runs, so earlier lookups return null.
        /// </summary>
        private Dictionary<Guid, Icon> _icons;
        public Dictionary<Guid, Icon> AllIcons
        {
            get { return _icons; }
            set { _icons = value; }
        }

        private static IconManager _current;
        public static IconManager Current
        {
            get
            {
                // The shared instance is built on first read of Current, not at type load.
                if (_current == null)
                {
                    _current = new IconManager();
                }

                return _current;
            }
        }
        public IconManager()
        {
            _icons = new Dictionary<Guid, Icon>();
        }



        #region Methods Create Data Display Objects
        internal void CreateViewIcons(List<Icons> icnDataList, Users aCurUser, Guid aInstallationOwnerID)
        {
            Dictionary<Guid, Icon> icons = new Dictionary<Guid, Icon>();

            Icon icon;
            // A record is kept only if its ObjectState is not -1 and the visibility check passes
            // for this user and installation owner.
            foreach (Icons dataObj in icnDataList)
            {
                //check database delete flag
                if (dataObj.ObjectState != -1)
                {
                    //check user visibility
                    if (GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, dataObj.UserCreate))
                    {
                        // When two records share an ObjectID, the first visible one wins and later
                        // ones are skipped. This keeps Add from throwing on a duplicate key.
                        if (!icons.ContainsKey(dataObj.ObjectID))
                        {
                            //create view object
                            icon = new Icon(dataObj.ObjectID);
                            icon.DateCreate = dataObj.DateCreate;
                            icon.IsUserOwned = GeneralUtility.IsUserOwned(dataObj, aCurUser.ObjectID);
                            icon.Name = dataObj.IconName;
                            icon.IsShared = dataObj.IconShared;
                            // With no image bytes, ImageData keeps whatever default the Icon
                            // constructor gives it.
                            if (dataObj.IconIcon != null)
                            {
                                icon.ImageData = dataObj.IconIcon;
                            }

                            //add to initial dictionary
                            icons.Add(icon.Id, icon);
                        }
                    }
                }
            }

            //set output property
            _icons = icons;
        }
        #endregion


        #region Methods Search Data
        public Icon GetIcon(Guid iconID)
        {
            // An unknown or not-yet-loaded ID yields null rather than an exception, so callers
            // must check the result.
            if (_icons.ContainsKey(iconID))
            {
                return _icons[iconID];
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
