/*
 * Holds the per-module lists of commands, context-menu commands, bars and toolbars, plus the
 * control list of a toolbar. The four module collections follow one pattern. Add attaches the item
 * first and then appends it. Remove detaches only items the list really contains. Dispose empties
 * the list without disposing the items. The bar and toolbar lists add a case-insensitive lookup by
 * type name and a check for live objects; the toolbar control list has no owner and no Dispose.
 */
namespace ObroVik.IE
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  // The item collections of a module. Adding an item hands it the collection, from which the item
  // takes its module (Owner); removing or disposing detaches it again.

  [ComVisible(false)]
  public class ADXIECommandCollection : CollectionBase, IDisposable
  {
    /// <summary>
    /// Set only by the constructor; there is no setter.
    /// </summary>
    private ADXIEModule owner;

    public ADXIECommandCollection(ADXIEModule owner)
    {
      this.owner = owner;
    }

    public ADXIEModule Owner
    {
      get { return this.owner; }
    }

    public ADXIECommandItem this[int index]
    {
      get { return (ADXIECommandItem)this.List[index]; }
    }

    /// <summary>
    /// The item is attached before it is appended, so a null item fails at SetCollection before
    /// List.Add is reached. The return value is the new index given by List.Add.
    /// </summary>
    public int Add(ADXIECommandItem item)
    {
      item.SetCollection(this);
      return this.List.Add(item);
    }

    /// <summary>
    /// Checking Contains first means that passing an item belonging to another collection leaves it
    /// attached there.
    /// </summary>
    public void Remove(ADXIECommandItem item)
    {
      if (this.List.Contains(item))
      {
        this.List.Remove(item);
        item.SetCollection(null);
      }
    }

    /// <summary>
    /// Works on InnerList, which bypasses the CollectionBase OnRemove and OnClear hooks. The items
    /// are not disposed; they only lose their collection.
    /// </summary>
    public void Dispose()
    {
      foreach (ADXIECommandItem item in this.InnerList)
        item.SetCollection(null);
      this.InnerList.Clear();
    }
  }

  [ComVisible(false)]
  public class ADXIEContextMenuCommandCollection : CollectionBase, IDisposable
  {
    private ADXIEModule owner;

    public ADXIEContextMenuCommandCollection(ADXIEModule owner)
    {
      this.owner = owner;
    }

    public ADXIEModule Owner
    {
      get { return this.owner; }
    }

    public ADXIEContextMenuCommandItem this[int index]
    {
      get { return (ADXIEContextMenuCommandItem)this.List[index]; }
    }

    public int Add(ADXIEContextMenuCommandItem item)
    {
      item.SetCollection(this);
      return this.List.Add(item);
    }

    public void Remove(ADXIEContextMenuCommandItem item)
    {
      if (this.List.Contains(item))
      {
        this.List.Remove(item);
        item.SetCollection(null);
      }
    }

    public void Dispose()
    {
      foreach (ADXIEContextMenuCommandItem item in this.InnerList)
        item.SetCollection(null);
      this.InnerList.Clear();
    }
  }

  [ComVisible(false)]
  public class ADXIEBarCollection : CollectionBase, IDisposable
  {
    private ADXIEModule owner;

    public ADXIEBarCollection(ADXIEModule owner)
    {
      this.owner = owner;
    }

    public ADXIEModule Owner
    {
      get { return this.owner; }
    }

    public ADXIEBarItem this[int index]
    {
      get { return (ADXIEBarItem)this.List[index]; }
    }

    public int Add(ADXIEBarItem item)
    {
      item.SetCollection(this);
      return this.List.Add(item);
    }

    public void Remove(ADXIEBarItem item)
    {
      if (this.List.Contains(item))
      {
        this.List.Remove(item);
        item.SetCollection(null);
      }
    }

    /// <summary>The index of the item whose BarType is typeName, or -1.</summary>
    public int IndexOf(string typeName)
    {
      // A linear search that returns the first match, compared through Globals.CompareADXStrings.
      // For an item with BarType "MyBar", IndexOf("mybar") returns that item's index; a null
      // typeName matches only an item whose BarType is null.
      for (int i = 0; i < this.Count; i++)
      {
        if (Globals.CompareADXStrings(this[i].BarType, typeName))
          return i;
      }
      return -1;
    }

    /// <summary>True while any item still holds a live bar object.</summary>
    public bool IsSomethingAlive()
    {
      // Returns true at the first item with a non-null BarObj; an empty collection gives false.
      foreach (ADXIEBarItem item in this.InnerList)
      {
        if (item.BarObj != null)
          return true;
      }
      return false;
    }

    public void Dispose()
    {
      foreach (ADXIEBarItem item in this.InnerList)
        item.SetCollection(null);
      this.InnerList.Clear();
    }
  }

  [ComVisible(false)]
  public class ADXIEToolBarCollection : CollectionBase, IDisposable
  {
    private ADXIEModule owner;

    public ADXIEToolBarCollection(ADXIEModule owner)
    {
      this.owner = owner;
    }

    public ADXIEModule Owner
    {
      get { return this.owner; }
    }

    public ADXIEToolBarItem this[int index]
    {
      get { return (ADXIEToolBarItem)this.List[index]; }
    }

    public int Add(ADXIEToolBarItem item)
    {
      item.SetCollection(this);
      return this.List.Add(item);
    }

    public void Remove(ADXIEToolBarItem item)
    {
      if (this.List.Contains(item))
      {
        this.List.Remove(item);
        item.SetCollection(null);
      }
    }

    /// <summary>The index of the item whose ToolBarType is typeName, or -1.</summary>
    public int IndexOf(string typeName)
    {
      // The same first-match, case-insensitive search as the bar collection, applied to
      // ToolBarType.
      for (int i = 0; i < this.Count; i++)
      {
        if (Globals.CompareADXStrings(this[i].ToolBarType, typeName))
          return i;
      }
      return -1;
    }

    /// <summary>True while any item still holds a live toolbar object.</summary>
    public bool IsSomethingAlive()
    {
      // Returns true at the first item with a non-null ToolBarObj; an empty collection gives
      // false.
      foreach (ADXIEToolBarItem item in this.InnerList)
      {
        if (item.ToolBarObj != null)
          return true;
      }
      return false;
    }

    public void Dispose()
    {
      foreach (ADXIEToolBarItem item in this.InnerList)
        item.SetCollection(null);
      this.InnerList.Clear();
    }
  }

  /// <summary>
  /// The controls of a toolbar, edited at design time with ADXIEToolbarControlCollectionEditor.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEToolbarControlCollection : CollectionBase
  {
    public ADXIEToolbarControl this[int index]
    {
      get { return (ADXIEToolbarControl)this.List[index]; }
    }

    /// <summary>
    /// Uses the same attach-then-append order. Without a Dispose, controls stay attached until they
    /// are removed one by one.
    /// </summary>
    public int Add(ADXIEToolbarControl control)
    {
      control.SetCollection(this);
      return this.List.Add(control);
    }

    public void Remove(ADXIEToolbarControl control)
    {
      if (this.List.Contains(control))
      {
        this.List.Remove(control);
        control.SetCollection(null);
      }
    }
  }
}
