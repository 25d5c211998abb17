namespace RenmeVio.Core
{
  /// <summary>
  /// What two same-named shortcuts disagree on when ShortcutsMerger merges them.
  /// </summary>
  public enum ShortcutsConflictType
  {
    Url,
    Icon
  }

  /// <summary>
  /// A subscriber's answer to a conflict. KeepExisting comes first, so an unanswered conflict
  /// keeps the existing value.
  /// </summary>
  public enum ShortcutsConflictDecision
  {
    KeepExisting,
    OverwriteExisting,
    Cancel
  }

  /// <summary>
  /// Asks for a decision; the handler writes it into e.Decision.
  /// </summary>
  public delegate void ShortcutsConflictResolutionRequiredEventHandler(
    ShortcutsConflictResolutionRequiredEventArgs e);
}
