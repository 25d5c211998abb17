/*
 * Builds and holds the label view objects for one user from raw label data records, keyed by
 * ObjectID. CreateViewLabels drops records whose ObjectState is -1 or that fail the visibility
 * check, then wraps each remaining caption in a Label. It replaces the stored dictionary in a
 * single assignment at the end. GetLabel and AllLabels read that dictionary, and Current lazily
 * hands out one shared instance.
 */
using System;
using System.Collections.Generic;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;
using RenmeVio.Data.Utilities;

namespace RenmeVio.Data
{
    public class LabelManager
    {
        /// <summary>
        /// Empty until CreateViewLabels is called, and replaced whole by each later call rather
        /// than merged.
        /// </summary>
        private Dictionary<Guid, Label> _labels;
        public Dictionary<Guid, Label> AllLabels
        {
            get { return _labels; }
            set { _labels = value; }
        }

        private static LabelManager _current;
        public static LabelManager Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new LabelManager();
                }

                return _current;
            }
        }
        public LabelManager()
        {
            _labels = new Dictionary<Guid, Label>();
        }



        #region Methods Create Data Display Objects
        internal void CreateViewLabels(List<Labels> lblDataList, Users aCurUser, Guid aInstallationOwnerID)
        {
            Dictionary<Guid, Label> labels = new Dictionary<Guid, Label>();

            Label lbl;
            foreach (Labels dataObj in lblDataList)
            {
                //check database delete flag
                if (dataObj.ObjectState != -1)
                {
                    //check user visibility
                    if (GeneralUtility.IsObjectVisibleToUser(aCurUser, aInstallationOwnerID, dataObj.UserCreate))
                    {
                        // When ObjectIDs repeat, only the first visible record becomes a Label.
                        // For example, ids A, A, B give two labels.
                        if (!labels.ContainsKey(dataObj.ObjectID))
                        {
                            //create view object
                            lbl = new Label(dataObj.ObjectID, dataObj.LabelCaption);
                            lbl.DateCreate = dataObj.DateCreate;
                            // Ownership is judged against the current user's ObjectID, so the same
                            // data can load as owned for one user and not for another.
                            lbl.IsUserOwned = GeneralUtility.IsUserOwned(dataObj, aCurUser.ObjectID);

                            //add to initial dictionary
                            labels.Add(lbl.Id, lbl);
                        }
                    }
                }
            }

            //set output property
            _labels = labels;
        }
        #endregion


        #region Methods Search Data
        public Label GetLabel(Guid lblID)
        {
            // Returns null for an ID that was filtered out or never loaded.
            if (_labels.ContainsKey(lblID))
            {
                return _labels[lblID];
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
