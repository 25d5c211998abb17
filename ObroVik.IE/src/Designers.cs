/*
 * Supplies the designer, editor and converter types that the components name in their attributes,
 * as subclasses without overrides. Also defines two toolbar control types that have no members of
 * their own.
 */
namespace ObroVik.IE
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing.Design;
  using System.Runtime.InteropServices;

  // Design-time classes named in the Designer, Editor and TypeConverter attributes of the
  // library's components. They keep the framework's default behaviour.

  [ComVisible(false)]
  public class IEModuleDesigner : ComponentDesigner
  {
  }

  /// <summary>
  /// Bars, toolbars and the item types use ComponentDesigner unchanged, the same as modules.
  /// </summary>
  [ComVisible(false)]
  public class IEBarDesigner : ComponentDesigner
  {
  }

  [ComVisible(false)]
  public class IEToolBarDesigner : ComponentDesigner
  {
  }

  [ComVisible(false)]
  public class ADXIEBarItemDesigner : ComponentDesigner
  {
  }

  [ComVisible(false)]
  public class ADXIECommandItemDesigner : ComponentDesigner
  {
  }

  [ComVisible(false)]
  public class ADXIEToolBarItemDesigner : ComponentDesigner
  {
  }

  [ComVisible(false)]
  public class ADXIEContextMenuCommandItemDesigner : ComponentDesigner
  {
  }

  /// <summary>
  /// None of the three editors overrides GetEditStyle, which keeps UITypeEditor's default of None,
  /// so the property grid shows no editor button for them.
  /// </summary>
  [ComVisible(false)]
  public class ADXIconEditor : UITypeEditor
  {
  }

  [ComVisible(false)]
  public class ADXIEItemTypeEditor : UITypeEditor
  {
  }

  [ComVisible(false)]
  public class ADXIEContextsEditor : UITypeEditor
  {
  }

  /// <summary>
  /// StringConverter converts only to and from strings.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEForCheckingPurposesConverter : StringConverter
  {
  }

  [ComVisible(false)]
  public class ADXIECommandMenuTypeConvertor : EnumConverter
  {
    /// <summary>
    /// EnumConverter has only a constructor that takes the enum type, so each enum converter must
    /// pass it on. TypeDescriptor supplies the property's type through this one-argument
    /// constructor when it creates the converter.
    /// </summary>
    public ADXIECommandMenuTypeConvertor(Type type) : base(type)
    {
    }
  }

  [ComVisible(false)]
  public class ADXIEToolBarPositionConvertor : EnumConverter
  {
    public ADXIEToolBarPositionConvertor(Type type) : base(type)
    {
    }
  }

  [ComVisible(false)]
  public class ADXIELoadBehaviorConvertor : EnumConverter
  {
    public ADXIELoadBehaviorConvertor(Type type) : base(type)
    {
    }
  }

  [ComVisible(false)]
  public class ADXIEContextsConvertor : EnumConverter
  {
    public ADXIEContextsConvertor(Type type) : base(type)
    {
    }
  }

  /// <summary>
  /// The two kinds of toolbar control that ADXIEToolbarControlCollectionEditor creates.
  /// </summary>
  [DesignTimeVisible(false)]
  [ToolboxItem(false)]
  [ComVisible(false)]
  public class ADXIEToolbarButton : ADXIEToolbarControl
  {
  }

  /// <summary>
  /// Like ADXIEToolbarButton, its attributes keep it out of the Toolbox and the designer surface.
  /// </summary>
  [DesignTimeVisible(false)]
  [ToolboxItem(false)]
  [ComVisible(false)]
  public class ADXIEToolbarDropDown : ADXIEToolbarControl
  {
  }
}
