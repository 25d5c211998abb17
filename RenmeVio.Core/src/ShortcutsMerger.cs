using System;
using System.Collections.Generic;

namespace RenmeVio.Core
{
  /// <summary>
  /// Merges user-owned shortcut trees into an existing tree and asks subscribers when URLs or icons
  /// conflict. The changed and deleted lists and the cancel flag accumulate across calls and are
  /// never reset. After a cancel, _isCanceled stays true.
  /// </summary>
  public class ShortcutsMerger
  {
    #region Events
    public event ShortcutsConflictResolutionRequiredEventHandler
      ResolveConflict;
    #endregion

    #region Private methods
    private void OnShortcutsConflict(
      Shortcut aExistingShortcut,
      Shortcut aNewShortcut,
      ShortcutsConflictType aShortcutConflictType,
      ref ShortcutsConflictDecision aShortcutsConflictDecision)
    {
      // With no subscriber, the decision keeps the caller's value, KeepExisting.
      if (ResolveConflict != null)
      {
        ShortcutsConflictResolutionRequiredEventArgs args =
          new ShortcutsConflictResolutionRequiredEventArgs();
        args.ExistingShortcut = aExistingShortcut;
        args.NewShortcut = aNewShortcut;
        args.ShortcutConflictType = aShortcutConflictType;

        ResolveConflict(args);

        // All handlers share one args object, so the last value written wins. A handler that never
        // sets Decision yields the enum's default value, KeepExisting.
        aShortcutsConflictDecision = args.Decision;
      }
    }
    #endregion

    #region Fields
    private List<Shortcut> _listChangedShortcuts = new List<Shortcut>();
    private List<Shortcut> _listDeletedShortcuts = new List<Shortcut>();
    private bool _isCanceled;

    #endregion

    #region Properties
    public bool IsCanceled
    {
      get { return _isCanceled; }
    }

    /// <summary>
    /// Returns all <see cref="Shortcut"/>s that were
    /// changed through the 'MergeShortcuts'-method.
    /// </summary>
    public List<Shortcut> ChangedShortcuts
    {
      get { return _listChangedShortcuts; }
    }
    /// <summary>
    /// Returns all <see cref="Shortcut"/>s that were
    /// deleted through the 'MergeShortcuts'-method.
    /// 
    /// <remarks>
    /// Only shortcuts that were newly created will
    /// be returned. Shortcuts that already existed
    /// and were just modified won't be considered
    /// as 'deleted'.
    /// </remarks>
    /// </summary>
    public List<Shortcut> DeletedShortcuts
    {
      get { return _listDeletedShortcuts; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Integrates a new shortcut-item by the rule that new
    /// settings will only take place
    /// if the old ones are empty. The shortcut-item is grafted
    /// where possible, means for an example that icons will
    /// only be white if they haven't been set before.
    /// See 'ChangedShortcuts' and 'DeletedShortcuts' for shortcuts changed or
    /// or even deleted during this process.
    /// </summary>
    public void MergeUserShortcuts(Shortcut aParentShortcut, Shortcut aNewChildShortcut)
    {
      // A null argument or a shortcut that is not user-owned is ignored and nothing is recorded.
      if (aParentShortcut == null || aNewChildShortcut == null)
      {
        return;
      }

      if (!aNewChildShortcut.IsUserOwned)
      {
        return;
      }
      // get root-level shortcut fitting the name of the root-level
      // shortcut given as param
      Shortcut existChildShort = null;
      // Unlike Shortcut.MergeFrom, names here match exactly and case-sensitively, and the first
      // match wins.
      foreach (Shortcut shortCandidate in aParentShortcut.Children)
      {
        if (aNewChildShortcut.Name.Equals(shortCandidate.Name))
        {
          existChildShort = shortCandidate;
          break;
        }
      }

      // Without a same-named, user-owned sibling, the whole new subtree is moved under the parent.
      // AddChild detaches it from its old parent. Only the subtree root is recorded as changed.
      if (!(existChildShort != null && existChildShort.IsUserOwned))
      {
        aParentShortcut.AddChild(aNewChildShortcut);
        _listChangedShortcuts.Add(aNewChildShortcut);
        return;
      }
      // Rule for the URL and the icon: a new value fills an empty one, and two different non-empty
      // values go to the subscriber.
      bool isChanged = false;
      // url
      if (!string.IsNullOrEmpty(aNewChildShortcut.Url))
      {
        if (string.IsNullOrEmpty(existChildShort.Url))
        {
          existChildShort.Url = aNewChildShortcut.Url;
          isChanged = true;
        }
        else if (!aNewChildShortcut.Url.Equals(existChildShort.Url))
        {
          // ask for overwrite
          ShortcutsConflictDecision shortcutsConflictDecision =
            ShortcutsConflictDecision.KeepExisting;

          // On Cancel the method returns at once. Edits already applied in this call stay, but
          // this shortcut is added to neither list.
          OnShortcutsConflict(
            existChildShort,
            aNewChildShortcut,
            ShortcutsConflictType.Url,
            ref shortcutsConflictDecision);
          // A decision not listed in the switch acts as KeepExisting.
          switch (shortcutsConflictDecision)
          {
            case ShortcutsConflictDecision.OverwriteExisting:
              existChildShort.Url = aNewChildShortcut.Url;
              isChanged = true;
              break;
            case ShortcutsConflictDecision.KeepExisting:
              break;
            case ShortcutsConflictDecision.Cancel:
              _isCanceled = true;
              return;              
          }
        }
      }
      // icon path
      if (aNewChildShortcut.Icon != null)
      {
        if (existChildShort.Icon == null)
        {
          existChildShort.Icon = aNewChildShortcut.Icon;
          isChanged = true;
        }
        else if (aNewChildShortcut.Icon.Id != existChildShort.Icon.Id)
        {
          // ask for overwrite
          ShortcutsConflictDecision shortcutsConflictDecision =
            ShortcutsConflictDecision.KeepExisting;

          OnShortcutsConflict(
            existChildShort,
            aNewChildShortcut,
            ShortcutsConflictType.Icon,
            ref shortcutsConflictDecision);
          switch (shortcutsConflictDecision)
          {
            case ShortcutsConflictDecision.OverwriteExisting:
              existChildShort.Icon = aNewChildShortcut.Icon;
              isChanged = true;
              break;
            case ShortcutsConflictDecision.KeepExisting:
              break;
            case ShortcutsConflictDecision.Cancel:
              _isCanceled = true;
              return;              
          }
        }
      }
      // labels
      if (aNewChildShortcut.Labels != null && aNewChildShortcut.Labels.Count > 0
        && existChildShort.Labels != null)
      {
        // Dictionary.Add throws ArgumentException if the existing shortcut holds the same label Id
        // twice, which AddLabel allows.
        Dictionary<Guid, Label> existingLabels =
          new Dictionary<Guid, Label>();

        foreach (Label existLabel in existChildShort.Labels)
        {
          existingLabels.Add(existLabel.Id, existLabel);
        }

        foreach (Label newLabel in aNewChildShortcut.Labels)
        {
          if (!existingLabels.ContainsKey(newLabel.Id))
          {
            existChildShort.AddLabel(newLabel);
            isChanged = true;
          }
        }
      }

      if (isChanged)
      {
        _listChangedShortcuts.Add(existChildShort);
      }

      // The new shortcut has been absorbed into the existing one, so it is listed as deleted even
      // when nothing changed.
      _listDeletedShortcuts.Add(aNewChildShortcut);
      // Work on a copy: the recursive call may AddChild a child of aNewChildShortcut elsewhere,
      // which removes it from the list being enumerated.
      List<Shortcut> copyNewChildren =
        new List<Shortcut>(aNewChildShortcut.Children);
      foreach (Shortcut newChildShort in copyNewChildren)
      {
        MergeUserShortcuts(existChildShort, newChildShort);
        // A cancel ends the whole recursion, so later siblings are not visited.
        if (_isCanceled)
        {
          return;
        }
      }
    }
    #endregion
  }
}
