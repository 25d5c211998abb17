/*
 * Copies Shortcut view objects onto Shortcuts data records and merges sibling shortcuts that share
 * a name. FillData overwrites the record's scalar fields and replaces its label id list.
 * MergeSubShortcuts walks the tree from a given node: it folds each group of same-named children
 * into one survivor, detaches the others, then recurses into what remains. MergeChildren performs
 * the child moves that a merge needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenmeVio.LORRAVAN;
using RenmeVio.Core;

namespace RenmeVio.Data.Utilities
{
    internal static class ShortcutUtilities
    {
        /// <summary>
        /// aUserShortcut.Labels must not be null, and sh.ShortcutLabelsID must already exist
        /// because it is cleared in place. Language, parent and location ids are written only when
        /// present, so a null leaves the earlier value, while a null icon clears ShortcutIconID.
        /// </summary>
        public static void FillData(Shortcut aUserShortcut, ref Shortcuts sh, Users aCurUser)
        {
            sh.DateEdit = DateTime.UtcNow;
            sh.ObjectID = aUserShortcut.Id;
            sh.ShortcutCaption = aUserShortcut.Name;
            // icon
            if (aUserShortcut.Icon != null)
                sh.ShortcutIconID = aUserShortcut.Icon.Id;
            else
                sh.ShortcutIconID = null;

            // labels
            sh.ShortcutLabelsID.Clear();
            foreach (Label lbl in aUserShortcut.Labels)
            {
                // The record's label ids are replaced by the current set.
                sh.ShortcutLabelsID.Add(lbl.Id);
            }
            
            // language
            if (aUserShortcut.GetLanguage() != null)
                sh.ShortcutLangID = aUserShortcut.GetLanguage().Id;
            
            // user
            if (aCurUser != null)
                sh.UserCreate = aCurUser.ObjectID;
            
            // parent
            if (aUserShortcut.Parent != null)
                sh.ShortcutParentID = aUserShortcut.Parent.Id;

            // location
            if (aUserShortcut.Location != null) sh.ShortcutLocationID = aUserShortcut.Location.Id;

            // url
            sh.ShortcutURL = aUserShortcut.Url;

            // value
            sh.ShortcutWeightCoef = aUserShortcut.Value;

            // start/stop dates
            sh.ShortcutStartDate = aUserShortcut.DateStart;
            sh.ShortcutStopDate = aUserShortcut.DateEnd;
        }

        public static void MergeSubShortcuts(Shortcut shView)
        {
            // remove duplicated names, merging the duplicates' children and urls
            Dictionary<String, Shortcut> dict = new Dictionary<string, Shortcut>();
            List<Shortcut> shToRemove = new List<Shortcut>();
            foreach (Shortcut sh in shView.Children)
            {
                // Names are compared in lowercase, so "Home" and "home" merge; Name must not be
                // null.
                string nameKey = sh.Name.ToLower();
                if (dict.ContainsKey(nameKey))
                {
                    // merge
                    Shortcut master, slave;
                    Shortcut shPrev = dict[nameKey];
                    // The survivor (slave) is the user-owned shortcut when only one of the pair is
                    // user-owned; otherwise the earlier-seen one survives. The survivor takes the
                    // other's URL if it has none, and it takes all the other's children.
                    if (shPrev.IsUserOwned)
                    {
                        master = sh;
                        slave = shPrev;
                    }
                    else if (sh.IsUserOwned)
                    {
                        master = shPrev;
                        slave = sh;
                    }
                    else
                    {
                        // doesn't matter
                        master = sh;
                        slave = shPrev;
                    }
                    // url
                    if (String.IsNullOrEmpty(slave.Url) && !String.IsNullOrEmpty(master.Url))
                        slave.Url = master.Url;
                    
                    // move children
                    MergeChildren(master, slave);

                    // remove master from the collection in the end
                    shToRemove.Add(master);

                    // The survivor replaces the dictionary entry, so a third shortcut with the
                    // same name is merged into it as well.
                    dict[nameKey] = slave;

                }
                else
                    dict.Add(nameKey, sh);

            }
            // Shortcuts that were merged away are detached only after the scan over
            // shView.Children has finished.
            foreach (Shortcut sh in shToRemove)
            {
                sh.RemoveParent();
            }

            // Recursion runs after merging, so each survivor's children, including the ones moved
            // into it, are merged in turn.
            foreach (Shortcut sh in shView.Children)
            {
                MergeSubShortcuts(sh);
            }
        }

        private static void MergeChildren(Shortcut src, Shortcut dst)
        {
            // Loops over a copy instead of src.Children, so the loop is not enumerating
            // src.Children while AddChild runs.
            List<Shortcut> lstChildren = new List<Shortcut>(src.Children);
            foreach (Shortcut ch in lstChildren)
            {
                dst.AddChild(ch);
            }
        }
    }
}
