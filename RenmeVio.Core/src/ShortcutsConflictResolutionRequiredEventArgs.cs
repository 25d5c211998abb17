/*
 * Carries one shortcut conflict from ShortcutsMerger to its ResolveConflict handlers, and the
 * chosen decision back. The merger uses the parameterless constructor, fills ExistingShortcut,
 * NewShortcut and ShortcutConflictType, raises the event, then reads Decision; since every handler
 * gets the same instance, the last Decision written wins.
 */
namespace RenmeVio.Core
{
  /// <summary>
  /// Provides data for shortcuts conflict event.
  /// </summary>
  public class ShortcutsConflictResolutionRequiredEventArgs
  {
    #region Fields
    private ShortcutsConflictType _shortcutConflictType;
    private Shortcut _shortcutExisting;
    private Shortcut _shortcutNew;
    private ShortcutsConflictDecision _shortcutsConflictDecision;
    #endregion

    #region Properties
    public ShortcutsConflictType ShortcutConflictType
    {
      get { return _shortcutConflictType; }
      set { _shortcutConflictType = value; }
    }

    public Shortcut ExistingShortcut
    {
      get { return _shortcutExisting; }
      set { _shortcutExisting = value; }
    }

    public Shortcut NewShortcut
    {
      get { return _shortcutNew; }
      set { _shortcutNew = value; }
    }

    public ShortcutsConflictDecision Decision
    {
      get { return _shortcutsConflictDecision; }
      set { _shortcutsConflictDecision = value; }
    }
    #endregion

    #region Method overloads
    public ShortcutsConflictResolutionRequiredEventArgs()
    {

    }

    /// <summary>
    /// Takes the new shortcut before the existing one, the reverse of the field order, so
    /// positional callers must not swap them.
    /// </summary>
    public ShortcutsConflictResolutionRequiredEventArgs(
      ShortcutsConflictType aShortcutConflictType,
      Shortcut aShortcutNew,
      Shortcut aShortcutExisting,
      ShortcutsConflictDecision aDecision)
    {
      _shortcutConflictType = aShortcutConflictType;
      _shortcutExisting = aShortcutExisting;
      _shortcutNew = aShortcutNew;
      _shortcutsConflictDecision = aDecision;
    }
    #endregion
  }
}
