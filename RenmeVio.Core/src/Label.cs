using System.Collections.Generic;
using System;

namespace RenmeVio.Core
{
  /// <summary>
  /// A node in a label tree. AddChild and RemoveParent keep Parent and the parent's Children list
  /// in step.
  /// </summary>
  public class Label
  {
    #region Fields
    private Label _parent;
    private Guid _id;
    private string _name;
    private List<Label> _children;
    private DateTime _dateCreate;
    private bool _isUserOwned;

    /// <summary>
    /// All childless labels share this list, so it must never be added to. AddChild replaces it
    /// with a fresh list before the first add, and Children exposes it, so add through AddChild.
    /// </summary>
    private static readonly List<Label> _emptyListLabels =
      new List<Label>();
    #endregion

    #region Constructors
    public Label(Guid aId, string aName)
    {
      _id = aId;
      _name = aName;
      _children = _emptyListLabels;
      _dateCreate = DateTime.UtcNow;
      _isUserOwned = false;
    }
    #endregion

    #region Properties
    public Label Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    public Guid Id
    {
      get { return _id; }
    }


    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public List<Label> Children
    {
      get { return _children; }
      set { _children = value; }
    }

    public DateTime DateCreate
    {
      get { return _dateCreate; }
      set { _dateCreate = value; }
    }
    /// <summary>
    /// Returns true if the user create or modified this label
    /// locally and false if the label is 
    /// for example imported from a remote directory.
    /// </summary>
    public bool IsUserOwned
    {
      get { return _isUserOwned; }
      set { _isUserOwned = value; }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Adds a label to this instances children.
    /// </summary>
    /// <remarks>
    /// In case the label is a child of another
    /// label-instance then it is removed there.
    /// The label is set as parent on this method.
    /// </remarks>
    public void AddChild(Label aLabel)
    {
      // Detach first so that a label sits in only one children list.
      if (aLabel._parent != null)
      {
        aLabel.RemoveParent();
      }

      aLabel._parent = this;
      if (_children == _emptyListLabels)
      {
        _children = new List<Label>();
      }
      _children.Add(aLabel);
    }

    /// <summary>
    /// Removes this label-instance from its parent.
    /// </summary>
    public void RemoveParent()
    {
      // Precondition: the label has a parent. _parent is cleared once the label is detached.
      bool boolChildRemoved = _parent.Children.Remove(this);

      if (boolChildRemoved)
      {
        // Once the last child is gone, the parent falls back to the shared empty list.
        _parent.CompactChildrenList();
      }
      _parent = null;
    }

    /// <summary>
    /// Clears the list of children if it is empty and
    /// sets the field '_children' to _emptyListLabels.
    /// </summary>
    private void CompactChildrenList()
    {
      if (_children.Count == 0)
      {
        _children = _emptyListLabels;
      }
    }

    /// <summary>
    /// Removes all children.
    /// </summary>
    public void ClearChildren()
    {
      foreach (Label child in _children)
      {
        child._parent = null;
      }
      _children = _emptyListLabels;
    }

    /// <summary>
    /// Finds a children shortcut by its id.
    /// </summary>
    /// <param name="aId">Id of shortcut to find.</param>
    /// <returns>
    /// Instance of shortcut if found and 
    /// a null reference if shortcut is
    /// not in list of children.
    /// </returns>
    public Label FindChildren(Guid aId)
    {
      // Depth-first, pre-order search over the descendants; this label itself is not compared. The
      // first match wins, and null is returned when nothing matches.
      foreach (Label childLabel in _children)
      {
        if (childLabel._id == aId)
        {
          return childLabel;
        }
        else
        {
          Label childLabelFinding =
            childLabel.FindChildren(aId);
          if (childLabelFinding != null)
          {
            return childLabelFinding;
          }
        }
      }
      return null;
    }

    public override string ToString()
    {
      return _name;
    }
    #endregion
  }
}
