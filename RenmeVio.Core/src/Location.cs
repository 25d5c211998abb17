using System;
using System.Collections.Generic;

namespace RenmeVio.Core
{
  /// <summary>
  /// A node in the tree of locations (for example country, then city) that shortcuts and banners
  /// are bound to. AddSublocation keeps Parent and the parent's Sublocations in step.
  /// </summary>
  public class Location
  {
    #region Fields
    private Guid _id;
    private string _name;
    private Location _parent;
    private List<Location> _sublocations = new List<Location>();
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a root: empty Id and name, no parent.
    /// </summary>
    public Location()
      : this(Guid.Empty, string.Empty, null)
    {
    }

    /// <summary>
    /// Creates a location and, when aParent is not null, adds it to aParent's sublocations.
    /// </summary>
    public Location(Guid aId, string aName, Location aParent)
    {
      _id = aId;
      _name = aName;
      if (aParent != null)
      {
        aParent.AddSublocation(this);
      }
    }
    #endregion

    #region Properties
    public Guid Id
    {
      get { return _id; }
    }

    public string Name
    {
      get { return _name; }
    }

    public Location Parent
    {
      get { return _parent; }
    }

    public List<Location> Sublocations
    {
      get { return _sublocations; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Makes aLocation, which has no parent yet, a sublocation of this one.
    /// </summary>
    public void AddSublocation(Location aLocation)
    {
      aLocation._parent = this;
      _sublocations.Add(aLocation);
    }

    public override string ToString()
    {
      return _name;
    }
    #endregion
  }
}
