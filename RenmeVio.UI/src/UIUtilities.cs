/*
 * Static WPF helpers: a depth-first search of the visual tree for a named element, an upward walk
 * that mixes logical and visual parents to find the nearest ancestor of a given type, two
 * predicates that accept Shortcut objects by ownership, and a routine that flattens a TextBox's
 * text onto one line. The methods keep no shared state and can be called in any order.
 */
using RenmeVio.Core;
using System;
using System.Windows;
using System.Windows.Media;

namespace RenmeVio.UI
{
    public static class UIUtilities
    {
        /// <summary>
        /// Search is depth-first and pre-order: each child is tested by name before its own
        /// descendants, so the first match in that order wins, and null comes back when nothing
        /// matches.
        /// </summary>
        public static FrameworkElement FindVisualTreeChild(DependencyObject aParent, string aChildName)
        {
            int lChildrenCount = VisualTreeHelper.GetChildrenCount(aParent);

            for (int i = 0; i < lChildrenCount; i++)
            {
                DependencyObject lChild = VisualTreeHelper.GetChild(aParent, i);

                if (lChild != null)
                {
                    FrameworkElement lFrameworkElementChild = lChild as FrameworkElement;
                    if (lFrameworkElementChild != null)
                    {
                        if (!string.IsNullOrEmpty(lFrameworkElementChild.Name))
                        {
                            // Equals here is ordinal and case-sensitive, so a child named
                            // "OkButton" does not match "okbutton".
                            if (lFrameworkElementChild.Name.Equals(aChildName))
                            {
                                return lFrameworkElementChild;
                            }
                        }
                    }
                }

                // Recursion runs for every child, named or not, so a match nested inside an
                // unnamed panel is still found.
                FrameworkElement lChildInChild = UIUtilities.FindVisualTreeChild(lChild, aChildName);

                if (lChildInChild != null)
                {
                    return lChildInChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Attempts to locate a visual tree parent element, falling back on logical tree 
        /// parent element if needed. Necessary because VisualTreeHelper.GetParent only
        /// works on Visual or Visual3D objects.
        /// </summary>
        public static T RobustFindParent<T>(this DependencyObject aObject) where T : DependencyObject
        {           
            while (aObject != null)
            {
                // The starting object is tested first, so calling this on an element that is
                // already a T returns that element.
                if (aObject is T)
                {
                    return (T)aObject;
                }

                FrameworkElement lFramework = aObject as FrameworkElement;
                // A FrameworkElement's logical Parent is preferred when set; otherwise the visual
                // parent is used for Visual or Visual3D objects and the logical parent for
                // anything else.
                if ((lFramework != null) && (lFramework.Parent != null))
                {
                    aObject = lFramework.Parent;
                }
                else
                {
                    aObject = (aObject is Visual || aObject is System.Windows.Media.Media3D.Visual3D)
                        ? VisualTreeHelper.GetParent(aObject)
                        : LogicalTreeHelper.GetParent(aObject);
                }
            }

            // We've reached the end of the tree
            return null;
        }

        public static bool FilterUserShortcuts(object aObject)
        {
            Shortcut lShortcut = aObject as Shortcut;
            // Anything that is not a Shortcut, including null, is rejected.
            return (lShortcut != null) && lShortcut.IsUserOwned;
        }
            
        public static bool FilterUserShortcutsAndLetter(object aObject)
        {
            Shortcut lShortcut = aObject as Shortcut;
            // Unlike the filter above, this also accepts a Shortcut whose Parent is null, whatever
            // its ownership.
            return (lShortcut != null) && ((lShortcut.Parent == null) || lShortcut.IsUserOwned);
        }

        /// <summary>
        /// Replaces any line breaks with a single space.
        /// </summary>
        public static void RemoveLineBreaks(System.Windows.Controls.TextBox aTextBox)
        {
            if (aTextBox != null)
            {
                // Text with only '\r' breaks and no '\n' is left untouched.
                if (aTextBox.Text.Contains("\n"))
                {
                    // Splitting on both '\n' and '\r' with RemoveEmptyEntries drops the empty
                    // pieces between "\r\n" pairs; for example "a \r\n b" gives "a " and " b",
                    // which are trimmed and joined as "a b " with a trailing space.
                    string[] lPartsOfString = aTextBox.Text.Split("\n\r".ToCharArray(),
                        StringSplitOptions.RemoveEmptyEntries);

                    // combine the string back together without the
                    // line breaks or extra spaces
                    string lString = string.Empty;
                    foreach (string lPiece in lPartsOfString)
                    {
                        lString += lPiece.Trim() + " ";
                    }

                    aTextBox.Text = lString;
                }
            }
        }
    }
}
