/*
 * Writes and removes the registry entries and helper files through which the browser finds a
 * module's explorer bars, toolbars, toolbar buttons and context-menu commands. It also runs a
 * type's own COM registration or unregistration method. Each Register helper writes under
 * machine-wide roots when admin is true and under the current user's roots otherwise, tagging what
 * it creates with the moduleTypeName it is given. The Unregister helpers find entries whose tag
 * matches the name they receive and delete them, along with the .ico and .js files named after
 * that type. UnregisterIEModuleInternal works out the admin mode from where the CLSID is
 * registered, sets the shared static rootKeyName and rootKey, then calls the four removal helpers
 * in turn.
 */
namespace ObroVik.IE {

  #region Usings
  using System;
  using System.IO;
  using System.Collections;
  using System.Drawing;
  using System.Globalization;
  using System.ComponentModel;
  using System.Reflection;
  using System.Resources;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  #endregion

  /// <summary>
  /// This class represents a wrapper around the native IObjectWithSite interface. This interface is implemented
  /// by all OBDELIX IE modules.
  /// </summary>
  public partial class ADXIEModule : Component, IObjectWithSite, ObroVik.IE.ADXIEWebBrowserEvents_Event {
    #region RegHelpers
    /// <summary>
    /// Finds and invokes the method marked with ComRegisterFunctionAttribute (when bRegister is
    /// true) or ComUnregisterFunctionAttribute, starting at type and walking up through its base
    /// types. Unlike the other helpers here it catches nothing: a bad signature throws
    /// InvalidOperationException, and an exception raised by the invoked method propagates out of
    /// Invoke.
    /// </summary>
    private void CallUserDefinedRegistrationMethod(Type type, bool bRegister) {
      bool called = false;

      Type t = (bRegister) ?
        typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
      // The loop condition checks called, so once a level yields an invoked method its base types
      // are not searched; a derived class's function therefore takes the place of a base class's.
      for(Type baseAtrib = type; !called && (baseAtrib != null); baseAtrib = baseAtrib.BaseType) {
        // NonPublic and Static are included so a private static registration function is found;
        // attributes are matched with inherit set to true.
        MethodInfo[] methods = baseAtrib.GetMethods(BindingFlags.Public|BindingFlags.Instance|
          BindingFlags.Static|BindingFlags.NonPublic);
        for(int i = 0, n = methods.Length; i < n; i++) {
          MethodInfo method = methods[i];
          if(method.GetCustomAttributes(t, true).Length > 0)	{
            // Instance methods are rejected because Invoke below is given a null target.
            if(!method.IsStatic) {
              if(bRegister)
                throw new System.InvalidOperationException("Invalid operation (non static ComRegisterFunction).");
              else
                throw new System.InvalidOperationException("Invalid operation (non static ComUnregisterFunction).");
            }
            ParameterInfo[] parameters = method.GetParameters();
            // The only accepted shape is a void method with exactly one parameter of type string
            // or Type, which is what the args array below can supply.
            if(method.ReturnType != typeof(void) || parameters == null || parameters.Length != 1 ||
              (parameters[0].ParameterType != typeof(string) && parameters[0].ParameterType != typeof(Type))) {
              if(bRegister)
                throw new System.InvalidOperationException("Invalid operation (invalid ComRegisterFunction signature).");
              else
                throw new System.InvalidOperationException("Invalid operation (invalid ComUnregisterFunction signature).");
            }
            // A second attributed method on the same level reaches this check only after the first
            // has already run, so the first one's effects are in place when the exception is
            // thrown.
            if(called) {
              if(bRegister)
                throw new System.InvalidOperationException("Invalid operation (multiple ComRegisterFunctions).");
              else
                throw new System.InvalidOperationException("Invalid operation (multiple ComUnregisterFunctions).");
            }

            object[] args = new object[1];
            // A string parameter receives the full key path of the class, built from the static
            // rootKeyName; with rootKeyName "HKEY_CLASSES_ROOT\" the method gets
            // "HKEY_CLASSES_ROOT\CLSID\{...}" with the GUID in upper case. rootKeyName must
            // already be set, as UnregisterIEModuleInternal does.
            if(parameters[0].ParameterType == typeof(string)) {
              // GenerateGuidForType returns the GUID from a GuidAttribute when the type has one,
              // so the path names the type's CLSID key.
              Guid g = Marshal.GenerateGuidForType(type);
              args[0] = rootKeyName + @"CLSID\{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";
            }
            else
              args[0] = type;

            method.Invoke(null, args);
            called = true;
          }
        }
      }
    }
    #endregion

    #region IE Registry
    /// <summary>
    /// Registers one explorer bar: CLSID values with its menu text and dock category, the Explorer
    /// Bars entry with the stored bar size, and optionally a toolbar button under Extensions with
    /// icons extracted to files. The whole body sits inside a catch-all, so any failure silently
    /// stops the steps after it.
    /// </summary>
    static private void RegisterBarItem(ADXIEBarItem item, Type t, string moduleTypeName, bool admin) {
      ADXRegistry classesKey = null;
      ADXRegistry prefixKey = null;
      // Braced, upper-case GUID string, used as the CLSID key name, the Explorer Bars subkey name
      // and the BandCLSID value.
      string guid = t.GUID.ToString("B").ToUpper();

      try {
        // admin selects the classes root and local machine; otherwise the current user's
        // Software\Classes and current-user root.
        if(admin) {
          classesKey = ADXRegistry.ClassesRoot;
          prefixKey = ADXRegistry.LocalMachine;
        }
        else {
          classesKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
          prefixKey = ADXRegistry.CurrentUser;
        }

        using(ADXRegistry subKey = ADXRegistry.CreateSubKey(classesKey, @"CLSID\" + guid)) {
          if(subKey.CurrentKey != null) {
            // All further work is nested inside this key's success check, so nothing else is
            // written if Implemented Categories cannot be created.
            using(ADXRegistry subKey0 = ADXRegistry.CreateSubKey(subKey, "Implemented Categories")) {
              if(subKey0.CurrentKey != null) {
                ObroVik.IE.ADXIEBar theBar = null;
                try {
                  // Creates a temporary bar through a constructor taking a single int argument (0)
                  // only to read its Size for BarSize; it is disposed in the finally block below.
                  theBar = Activator.CreateInstance(t, new object[] {0}) as ObroVik.IE.ADXIEBar;

                  // Without MenuText nothing beyond the two CLSID keys is registered, but the
                  // cached category Enum keys below are still cleared.
                  if(!String.IsNullOrEmpty(item.MenuText)) {
                    // A null value name writes the key's default value, so the CLSID key's default
                    // shows the menu text.
                    subKey.CurrentKey.SetValue(null, item.MenuText);
                    subKey.CurrentKey.SetValue("MenuText", item.MenuText);
                    subKey.CurrentKey.SetValue("HelpText", item.HelpText);
                    // Only one of the two category GUIDs is created, chosen by dock position; a
                    // position that is neither Vertical nor Horizontal creates no category.
                    if(item.DockPosition == ADXIEDockPosition.Vertical)
                      subKey0.CurrentKey.CreateSubKey("{00021493-0000-0000-C000-000000000046}");
                    else if(item.DockPosition == ADXIEDockPosition.Horizontal)
                      subKey0.CurrentKey.CreateSubKey("{00021494-0000-0000-C000-000000000046}");

                    // The machine-wide Explorer Bars entry is written only in admin mode, while
                    // the current-user entry below is written in both modes; its default value
                    // holds moduleTypeName, which UnregisterBarItems matches to find it.
                    if(admin) {
                      using(ADXRegistry subKey1 = ADXRegistry.LocalMachine.CreateKey(@"Software\Microsoft\Internet Explorer\Explorer Bars\" + guid)) {
                        if(subKey1.CurrentKey != null)	{
                          subKey1.CurrentKey.SetValue(string.Empty, moduleTypeName);
                          if(item.DockPosition == ADXIEDockPosition.Vertical) {
                            // BarSize packs the width of a vertical bar as a little-endian 32-bit
                            // integer in the first four of eight bytes; a width of 300 (0x12C)
                            // gives {0x2C, 0x01, 0, 0, 0, 0, 0, 0}.
                            subKey1.CurrentKey.SetValue("BarSize", new byte[8]{
                                                                                (byte)(theBar.Size.Width),
                                                                                (byte)(theBar.Size.Width >> 8),
                                                                                (byte)(theBar.Size.Width >> 16),
                                                                                (byte)(theBar.Size.Width >> 24),
                                                                                0, 0, 0, 0
                                                                              });
                          }
                          else {
                            // For a bar that is not vertical the height is stored the same way; a
                            // height of 100 gives {100, 0, 0, 0, 0, 0, 0, 0}.
                            subKey1.CurrentKey.SetValue("BarSize", new byte[8]{
                                                                                (byte)(theBar.Size.Height),
                                                                                (byte)(theBar.Size.Height >> 8),
                                                                                (byte)(theBar.Size.Height >> 16),
                                                                                (byte)(theBar.Size.Height >> 24),
                                                                                0, 0, 0, 0
                                                                              });
                          }
                        }
                      }
                    }
                    // Same entry as above under the current user, written whatever admin is.
                    using(ADXRegistry subKey1 = ADXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Internet Explorer\Explorer Bars\" + guid)) {
                      if(subKey1.CurrentKey != null) {
                        subKey1.CurrentKey.SetValue(string.Empty, moduleTypeName);
                        if(item.DockPosition == ADXIEDockPosition.Vertical) {
                          subKey1.CurrentKey.SetValue("BarSize", new byte[8]{
                                                                              (byte)(theBar.Size.Width),
                                                                              (byte)(theBar.Size.Width >> 8),
                                                                              (byte)(theBar.Size.Width >> 16),
                                                                              (byte)(theBar.Size.Width >> 24),
                                                                              0, 0, 0, 0
                                                                            });
                        }
                        else {
                          subKey1.CurrentKey.SetValue("BarSize", new byte[8]{
                                                                              (byte)(theBar.Size.Height),
                                                                              (byte)(theBar.Size.Height >> 8),
                                                                              (byte)(theBar.Size.Height >> 16),
                                                                              (byte)(theBar.Size.Height >> 24),
                                                                              0, 0, 0, 0
                                                                            });
                        }
                      }
                    }
                    // The button entry goes under Extensions in the root chosen by admin; its
                    // default value is moduleTypeName so UnregisterCommandItems and
                    // UnregisterBarItems can find it.
                    if(item.AddToolButton) {
                      using(ADXRegistry subKey1 = ADXRegistry.CreateSubKey(prefixKey, @"SOFTWARE\Microsoft\Internet Explorer\Extensions\" + guid)) {
                        if(subKey1.CurrentKey != null) {
                          subKey1.CurrentKey.SetValue(string.Empty, moduleTypeName);
                          subKey1.CurrentKey.SetValue("ButtonText", item.MenuText);
                          // Fixed CLSID value written as given; BandCLSID then ties the button to
                          // this bar's own class GUID.
                          subKey1.CurrentKey.SetValue("CLSID", "{E0DD6CAB-2D10-11D2-8F1A-0000F87ABD16}");
                          subKey1.CurrentKey.SetValue("BandCLSID", guid);
                          // Stored as the string "Yes" or "No", not as a number.
                          subKey1.CurrentKey.SetValue("Default Visible", item.ToolButtonDefaultVisible ? "Yes" : "No");

                          string activeIcon = string.Empty;
                          // CodeBase is a file URI, so LocalPath turns it into a path and the icon
                          // files are written into the assembly's directory.
                          Uri assi = new Uri(t.Assembly.CodeBase);
                          string assemblyPath = Path.GetDirectoryName(assi.LocalPath);

                          // ToolButtonActiveIcon is a dotted resource reference: all parts but the
                          // last name the resources file relative to the type's namespace, the
                          // last part names the resource. For "Resources.Images.Hot", resFileKey
                          // becomes ".Resources.Images", the base name is t.Namespace +
                          // ".Resources.Images" and "Hot" is looked up; a name with no dot leaves
                          // resFileKey empty and the icon is skipped.
                          if(!String.IsNullOrEmpty(item.ToolButtonActiveIcon)) {
                            string resFileKey = string.Empty;
                            string[] parts = item.ToolButtonActiveIcon.Split(new char[1]{'.'});
                            for(int j = 0; j < parts.Length - 1; j++)
                              resFileKey = resFileKey + '.' + parts[j];
                            if(!String.IsNullOrEmpty(resFileKey)) {
                              ResourceManager resource = new ResourceManager(t.Namespace + resFileKey, t.Assembly);
                              object theIcon = resource.GetObject(parts[parts.Length - 1]);
                              // Only an Icon resource is saved; any other object leaves HotIcon
                              // unset.
                              if(theIcon is Icon) {
                                FileStream fs = null;
                                Icon ico = theIcon as Icon;
                                try {
                                  // The file name joins the module type name, the item's hash code
                                  // and an (Active) suffix, which fits the "moduleTypeName.*.ico"
                                  // pattern the unregister helpers delete.
                                  activeIcon = Path.Combine(assemblyPath, moduleTypeName + '.' + item.GetHashCode().ToString() + "(Active).ico");
                                  // An existing file is kept as it is; only its path is written to
                                  // HotIcon.
                                  if(!File.Exists(activeIcon)) {
                                    fs = new FileStream(activeIcon, FileMode.Create);
                                    ico.Save(fs);
                                  }
                                  subKey1.CurrentKey.SetValue("HotIcon", activeIcon);
                                }
                                catch {
                                }
                                finally {
                                  // The icon is disposed and the stream flushed and closed even
                                  // when saving or setting the value fails; the empty catch above
                                  // discards that failure.
                                  ico.Dispose();
                                  if(fs != null) {
                                    fs.Flush();
                                    fs.Close();
                                  }
                                }
                              }
                            }
                          }
                          // Same extraction for the inactive icon, saved with an (Inactive) suffix
                          // and written to the Icon value; it reuses the activeIcon variable for
                          // its path.
                          if(!String.IsNullOrEmpty(item.ToolButtonInactiveIcon)) {
                            string resFileKey = string.Empty;
                            string[] parts = item.ToolButtonInactiveIcon.Split(new char[1]{'.'});
                            for(int j = 0; j < parts.Length - 1; j++)
                              resFileKey = resFileKey + '.' + parts[j];
                            if(!String.IsNullOrEmpty(resFileKey)) {
                              ResourceManager resource = new ResourceManager(t.Namespace + resFileKey, t.Assembly);
                              object theIcon = resource.GetObject(parts[parts.Length - 1]);
                              if(theIcon is Icon) {
                                FileStream fs = null;
                                Icon ico = theIcon as Icon;
                                try {
                                  activeIcon = Path.Combine(assemblyPath, moduleTypeName + '.' + item.GetHashCode().ToString() + "(Inactive).ico");
                                  if(!File.Exists(activeIcon)) {
                                    fs = new FileStream(activeIcon, FileMode.Create);
                                    ico.Save(fs);
                                  }
                                  subKey1.CurrentKey.SetValue("Icon", activeIcon);
                                }
                                catch {
                                }
                                finally {
                                  ico.Dispose();
                                  if(fs != null) {
                                    fs.Flush();
                                    fs.Close();
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                  // Deletes the Enum subkey under both category GUIDs in the current user's
                  // discardable component-category data, in either mode; DeleteSubKey with false
                  // raises no error when Enum is absent.
                  using(ADXRegistry theKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories", true)) {
                    if(theKey.CurrentKey != null)	{
                      using(ADXRegistry theKey0 = ADXRegistry.OpenSubKey(theKey, "{00021493-0000-0000-C000-000000000046}", true)) {
                        if(theKey0.CurrentKey != null)
                          theKey0.CurrentKey.DeleteSubKey("Enum", false);
                      }
                      using(ADXRegistry theKey0 = ADXRegistry.OpenSubKey(theKey, "{00021494-0000-0000-C000-000000000046}", true)) {
                        if(theKey0.CurrentKey != null)
                          theKey0.CurrentKey.DeleteSubKey("Enum", false);
                      }
                    }
                  }
                }
                finally {
                  // theBar is null when the created object is not an ADXIEBar, so disposal is
                  // guarded.
                  if (theBar != null)
                    theBar.Dispose();
                }
              }
            }
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Registers a toolbar: menu and help text on the CLSID key, then a value under the Toolbar key
    /// named by the class GUID with moduleTypeName as data, which UnregisterToolBarItems matches.
    /// Failures are discarded by the outer catch.
    /// </summary>
    static private void RegisterToolBarItem(ADXIEToolBarItem item, Type t, string moduleTypeName, bool admin) {
      try {
        ADXRegistry classesKey = null;
        // Unlike RegisterBarItem, the braced GUID is not upper-cased here.
        string guid = t.GUID.ToString("B");
        if(admin)
          classesKey = ADXRegistry.ClassesRoot;
        else
          classesKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);

        using(ADXRegistry subKey = ADXRegistry.CreateSubKey(classesKey, @"CLSID\" + guid)) {
          // With an empty MenuText the CLSID key is created but left without values; the Toolbar
          // value is still written.
          if(subKey.CurrentKey != null && !String.IsNullOrEmpty(item.MenuText)) {
            subKey.CurrentKey.SetValue(null, item.MenuText);
            subKey.CurrentKey.SetValue("MenuText", item.MenuText);
            subKey.CurrentKey.SetValue("HelpText", item.HelpText);
          }
        }
        // admin picks the local machine Toolbar key, otherwise the current user's; only one of the
        // two is written.
        if(admin) {
          using(ADXRegistry subKey = ADXRegistry.LocalMachine.CreateKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar")) {
            if(subKey.CurrentKey != null) {
              subKey.CurrentKey.SetValue(guid, moduleTypeName);
            }
          }
        }
        else {
          using(ADXRegistry subKey = ADXRegistry.CurrentUser.CreateKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar")) {
            if(subKey.CurrentKey != null) {
              subKey.CurrentKey.SetValue(guid, moduleTypeName);
            }
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Registers one context-menu command as a MenuExt key named by its caption, whose default
    /// value points at a generated script that calls back into the module with this item's index.
    /// Items with an empty Caption are skipped entirely.
    /// </summary>
    static private void RegisterContextMenuCommandItem(ADXIEContextMenuCommandItem item,
      Type moduleType, int index, string moduleTypeName, bool admin) {
      try {
        if(!String.IsNullOrEmpty(item.Caption)) {
          ADXRegistry classesKey = null;
          if(admin)
            classesKey = ADXRegistry.LocalMachine;
          else
            classesKey = ADXRegistry.CurrentUser;
          // The key name is the caption itself, so two items with the same caption share one key
          // and the later call overwrites the earlier values.
          using (ADXRegistry subKey = ADXRegistry.CreateSubKey(classesKey, @"SOFTWARE\Microsoft\Internet Explorer\MenuExt\" + item.Caption)) {
            if(subKey.CurrentKey != null) {
              // ModuleType is the value UnregisterContextMenuCommandItems compares to find this
              // key.
              subKey.CurrentKey.SetValue("ModuleType", moduleTypeName);
              // Contexts is cast to a byte, so only its low eight bits are stored, as a one-byte
              // binary value, and a zero low byte writes no Contexts value at all; a Contexts of
              // 0x21 is stored as {0x21}.
              if((byte)(item.Contexts) != 0)
                subKey.CurrentKey.SetValue("Contexts", new byte[1]{(byte)(item.Contexts)});

              string jsMenuExt = string.Empty;
              Uri assi = new Uri(moduleType.Assembly.CodeBase);
              string assemblyPath = Path.GetDirectoryName(assi.LocalPath);
              bool notLegacy = false;
              // Whether the module type has a nested type named IECustomContextMenuCommands
              // selects which object name the script creates.
              Type types = moduleType.GetNestedType("IECustomContextMenuCommands");
              if(types != null) notLegacy = true;
              try {
                // The script is named moduleTypeName.<hash>.js next to the assembly; an existing
                // file is not rewritten, so it keeps the content from when it was first generated.
                jsMenuExt = Path.Combine(assemblyPath, moduleTypeName + '.' + item.GetHashCode().ToString() + ".js");
                if(!File.Exists(jsMenuExt)) {
                  using (StreamWriter js = new StreamWriter(jsMenuExt, false)) {
                    js.WriteLine(@"<SCRIPT LANGUAGE=""JavaScript"" defer>");
                    js.WriteLine(@"  var parentwin = external.menuArguments;");
                    js.WriteLine(@"  var menuItemInstance;");
                    // With the nested type the script creates moduleTypeName +
                    // "+IECustomContextMenuCommands", the '+' form used in a nested class's full
                    // name; otherwise it uses the namespace plus ".IECustomContextMenuCommands".
                    if(notLegacy)
                      js.WriteLine(@"  menuItemInstance = new ActiveXObject(""" + moduleTypeName  + @"+IECustomContextMenuCommands"");");
                    else
                      js.WriteLine(@"  menuItemInstance = new ActiveXObject(""" + moduleType.Namespace  + @".IECustomContextMenuCommands"");");
                    // index is written literally into the script, so ExecuteMenuItem receives the
                    // caller's index together with the menu arguments window.
                    js.WriteLine(@"  menuItemInstance.ExecuteMenuItem(parentwin, " + index.ToString() + @");");
                    js.WriteLine(@"  menuItemInstance.Dispose();");
                    js.WriteLine(@"</SCRIPT>");
                  }
                }
                if(File.Exists(jsMenuExt))
                  subKey.CurrentKey.SetValue(string.Empty, @"file://" + jsMenuExt);
              }
              catch {
              }
            }
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Removes a module's browser registration: creates an instance to read LoadBehavior, checks
    /// where its CLSID is registered to choose machine or user mode, runs the four removal helpers,
    /// then deletes the Browser Helper Objects entry for modules that load at startup. All
    /// exceptions are discarded and the instance is disposed in finally.
    /// </summary>
    public static void UnregisterIEModuleInternal(Type t) {
      bool admin = false;
      ADXIEModule module = null;
      string codeBase = string.Empty;
      // Braced GUID of t, used for the CLSID lookups and as the Browser Helper Objects subkey
      // name.
      string guid = t.GUID.ToString("B");
      try {
        // Created with the parameterless constructor; its runtime type's full name is the name the
        // helpers match, and its LoadBehavior decides the last step.
        module = Activator.CreateInstance(t) as ADXIEModule;
        // Finding the CLSID under HKEY_LOCAL_MACHINE\Software\Classes is what marks the module as
        // registered for all users. This also sets the static rootKeyName and rootKey that the
        // registration helpers read.
        using (ADXRegistry key = ADXRegistry.LocalMachine.OpenKey(@"Software\Classes\CLSID\" + guid, false)) {
          if(key.CurrentKey != null) {
            admin = true;
            rootKeyName = @"HKEY_CLASSES_ROOT\";
            rootKey = ADXRegistry.ClassesRoot;
            using (ADXRegistry theKey = ADXRegistry.OpenSubKey(key, "InprocServer32", false)) {
              if(theKey.CurrentKey != null) {
                // InprocServer32's CodeBase is a file URI to the assembly, reduced here to its
                // directory, which the helpers search for generated .ico and .js files. When the
                // value is absent codeBase stays empty and the helpers skip file deletion.
                codeBase = (string)theKey.CurrentKey.GetValue("CodeBase", string.Empty);
                if(!String.IsNullOrEmpty(codeBase)) {
                  Uri assi = new Uri(codeBase);
                  codeBase = Path.GetDirectoryName(assi.LocalPath);
                }
              }
            }
          }
          else {
            // Per-user mode: rootKeyName and rootKey point at the current user's Software\Classes
            // even when the CLSID is not found there, and codeBase then stays empty.
            rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
            rootKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
            using (ADXRegistry key0 = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + guid, false)) {
              if(key0.CurrentKey != null) {
                using (ADXRegistry theKey = ADXRegistry.OpenSubKey(key0, "InprocServer32", false)) {
                  if(theKey.CurrentKey != null) {
                    codeBase = (string)theKey.CurrentKey.GetValue("CodeBase", string.Empty);
                    if(!String.IsNullOrEmpty(codeBase)) {
                      Uri assi = new Uri(codeBase);
                      codeBase = Path.GetDirectoryName(assi.LocalPath);
                    }
                  }
                }
              }
            }
          }
        }
        // Each helper receives admin and uses it to choose between machine-wide and current-user
        // roots.
        UnregisterCommandItems(module.GetType().FullName, codeBase, admin);
        UnregisterBarItems(module.GetType().FullName, codeBase, admin);
        UnregisterToolBarItems(module.GetType().FullName, codeBase, admin);
        UnregisterContextMenuCommandItems(module.GetType().FullName, codeBase, admin);
        // Only lbLoadAtStartup modules have their Browser Helper Objects entry removed;
        // DeleteSubKey with false raises no error if the entry is already gone.
        if(module.LoadBehavior == ObroVik.IE.ADXIELoadBehavior.lbLoadAtStartup) {
          if(admin) {
            using(ADXRegistry theKey0 = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", true)) {
              if(theKey0.CurrentKey != null)
                theKey0.CurrentKey.DeleteSubKey(guid, false);
            }
          }
          else
            using(ADXRegistry theKey0 = ADXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", true)) {
              if(theKey0.CurrentKey != null)
                theKey0.CurrentKey.DeleteSubKey(guid, false);
            }
        }
      }
      catch {
      }
      finally {
        if (module != null)
        module.Dispose();
      }
    }
    /// <summary>
    /// Removes toolbar button entries under Extensions whose default value matches moduleTypeName
    /// by Globals.CompareADXStrings, then deletes the module's generated .ico and .js files from
    /// localPath.
    /// </summary>
    static private void UnregisterCommandItems(string moduleTypeName, string localPath, bool admin) {
      ADXRegistry prefix = null;
      try {
        if(admin)
          prefix = ADXRegistry.LocalMachine;
        else
          prefix = ADXRegistry.CurrentUser;
        using (ADXRegistry theKey0 = ADXRegistry.OpenSubKey(prefix, @"SOFTWARE\Microsoft\Internet Explorer\Extensions", true)) {
          if(theKey0.CurrentKey != null) {
            // Matching names are collected first and deleted in a second loop, after every subkey
            // handle opened during the scan has been disposed.
            ArrayList deletingKeys = new ArrayList();
            string[] subKeys = theKey0.CurrentKey.GetSubKeyNames();
            for(int i = 0; i < subKeys.Length; i++) {
              using (ADXRegistry subKey = ADXRegistry.OpenSubKey(theKey0, subKeys[i], false)) {
                if (subKey.CurrentKey != null) {
                  string value = (string)subKey.CurrentKey.GetValue(string.Empty, string.Empty);
                  if(Globals.CompareADXStrings(value, moduleTypeName))
                    deletingKeys.Add(subKeys[i]);
                }
              }
            }
            for(int i = 0; i < deletingKeys.Count; i++) {
              // Each deletion has its own try, so one key that cannot be removed does not stop the
              // rest.
              try {
                theKey0.CurrentKey.DeleteSubKeyTree((string)deletingKeys[i]);
              }
              catch {}
            }
          }
        }

        if(!String.IsNullOrEmpty(localPath)) {
          // The pattern takes files named after the type with anything in between; for
          // "My.Addin.Module" it matches "My.Addin.Module.123(Active).ico", and the .js pass below
          // matches "My.Addin.Module.123.js". Directory.GetFiles throws for a missing directory,
          // and the outer catch then skips everything after it.
          string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.ico");
          for(int i = 0; i < files.Length; i++) {
            try {
              File.Delete(files[i]);
            }
            catch {}
          }
        }
        if(!String.IsNullOrEmpty(localPath)) {
          string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.js");
          for(int i = 0; i < files.Length; i++) {
            try {
              File.Delete(files[i]);
            }
            catch {}
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Removes explorer bar registration: matching Explorer Bars subkeys (machine-wide only in
    /// admin mode, the current user's always), matching Extensions buttons under the chosen root,
    /// generated .ico files, and the cached category Enum keys.
    /// </summary>
    static private void UnregisterBarItems(string moduleTypeName, string localPath, bool admin) {
      ADXRegistry classes = null;
      ADXRegistry prefix = null;
      // These root selections run before the try block.
      if(admin) {
        classes = ADXRegistry.ClassesRoot;
        prefix = ADXRegistry.LocalMachine;
      }
      else {
        classes = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
        prefix = ADXRegistry.CurrentUser;
      }
      try {
        if(admin) {
          // Same collect-then-delete scan as UnregisterCommandItems, here over the machine-wide
          // Explorer Bars key.
          using (ADXRegistry theKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\Internet Explorer\Explorer Bars", true)) {
            if(theKey.CurrentKey != null) {
              ArrayList deletingKeys = new ArrayList();
              string[] subKeys = theKey.CurrentKey.GetSubKeyNames();
              for(int i = 0; i < subKeys.Length; i++) {
                using (ADXRegistry subKey = ADXRegistry.OpenSubKey(theKey, subKeys[i], false)) {
                  if (subKey.CurrentKey != null) {
                    string value = (string)subKey.CurrentKey.GetValue(string.Empty, string.Empty);
                    if(Globals.CompareADXStrings(value, moduleTypeName))
                      deletingKeys.Add(subKeys[i]);
                  }
                }
              }
              for(int i = 0; i < deletingKeys.Count; i++) {
                try {
                  theKey.CurrentKey.DeleteSubKeyTree((string)deletingKeys[i]);
                }
                catch {}
              }
            }
          }
        }
        // The current user's Explorer Bars key is scanned in both modes, as RegisterBarItem writes
        // there in both.
        using (ADXRegistry theKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Internet Explorer\Explorer Bars", true)) {
          if(theKey.CurrentKey != null) {
            ArrayList deletingKeys = new ArrayList();
            string[] subKeys = theKey.CurrentKey.GetSubKeyNames();
            for(int i = 0; i < subKeys.Length; i++) {
              using (ADXRegistry subKey = ADXRegistry.OpenSubKey(theKey, subKeys[i], false)) {
                if (subKey.CurrentKey != null) {
                  string value = (string)subKey.CurrentKey.GetValue(string.Empty, string.Empty);
                  if(Globals.CompareADXStrings(value, moduleTypeName))
                    deletingKeys.Add(subKeys[i]);
                }
              }
            }
            for(int i = 0; i < deletingKeys.Count; i++) {
              try {
                theKey.CurrentKey.DeleteSubKeyTree((string)deletingKeys[i]);
              }
              catch {}
            }
          }
        }
        // Repeats UnregisterCommandItems' Extensions scan; when called from
        // UnregisterIEModuleInternal that scan has already run, so little or nothing may be left.
        using (ADXRegistry theKey0 = ADXRegistry.OpenSubKey(prefix, @"SOFTWARE\Microsoft\Internet Explorer\Extensions", true)) {
          if(theKey0.CurrentKey != null) {
            ArrayList deletingKeys = new ArrayList();
            string[] subKeys = theKey0.CurrentKey.GetSubKeyNames();
            for(int i = 0; i < subKeys.Length; i++) {
              using (ADXRegistry subKey = ADXRegistry.OpenSubKey(theKey0, subKeys[i], false)) {
                if (subKey.CurrentKey != null) {
                  string value = (string)subKey.CurrentKey.GetValue(string.Empty, string.Empty);
                  if(Globals.CompareADXStrings(value, moduleTypeName))
                    deletingKeys.Add(subKeys[i]);
                }
              }
            }
            for(int i = 0; i < deletingKeys.Count; i++) {
              try {
                theKey0.CurrentKey.DeleteSubKeyTree((string)deletingKeys[i]);
              }
              catch {}
            }
          }
        }
        // Same .ico cleanup as UnregisterCommandItems, which runs earlier in
        // UnregisterIEModuleInternal.
        if(!String.IsNullOrEmpty(localPath)) {
          string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.ico");
          for(int i = 0; i < files.Length; i++) {
            try {
              File.Delete(files[i]);
            }
            catch {}
          }
        }
        // Clears the cached Enum subkeys just as RegisterBarItem does, so both registration and
        // removal reset that data.
        using (ADXRegistry theKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories", true)) {
          if(theKey.CurrentKey != null)	{
            using (ADXRegistry theKey0 = ADXRegistry.OpenSubKey(theKey, "{00021493-0000-0000-C000-000000000046}", true)) {
              if(theKey0.CurrentKey != null)
                theKey0.CurrentKey.DeleteSubKey("Enum", false);
            }
            using (ADXRegistry theKey0 = ADXRegistry.OpenSubKey(theKey, "{00021494-0000-0000-C000-000000000046}", true)) {
              if(theKey0.CurrentKey != null)
                theKey0.CurrentKey.DeleteSubKey("Enum", false);
            }
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Deletes every value under the Toolbar key of the root chosen by admin whose data matches
    /// moduleTypeName by Globals.CompareADXStrings.
    /// </summary>
    static private void UnregisterToolBarItems(string moduleTypeName, string localPath, bool admin) {
      try {
        if(admin) {
          using(ADXRegistry theKey = ADXRegistry.LocalMachine.OpenKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar", true)) {
            if(theKey.CurrentKey != null) {
              string value = string.Empty;
              string[] valueNames = theKey.CurrentKey.GetValueNames();
              for(int i = 0; i < valueNames.Length; i++) {
                // Non-string data becomes null through 'as' and is compared as an empty string
                // instead of throwing.
                value = (theKey.CurrentKey.GetValue(valueNames[i], string.Empty) as string) ?? string.Empty;
                // Deleting while looping is done against the name array read before the loop;
                // DeleteValue with false ignores a name that is already gone.
                if(Globals.CompareADXStrings(value, moduleTypeName))
                  theKey.CurrentKey.DeleteValue(valueNames[i], false);
              }
            }
          }
        }
        else {
          using(ADXRegistry theKey = ADXRegistry.CurrentUser.OpenKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar", true)) {
            if(theKey.CurrentKey != null) {
              string value = string.Empty;
              string[] valueNames = theKey.CurrentKey.GetValueNames();
              for(int i = 0; i < valueNames.Length; i++) {
                value = (theKey.CurrentKey.GetValue(valueNames[i], string.Empty) as string) ?? string.Empty;
                if(Globals.CompareADXStrings(value, moduleTypeName))
                  theKey.CurrentKey.DeleteValue(valueNames[i], false);
              }
            }
          }
        }
      }
      catch {
      }
    }
    /// <summary>
    /// Removes MenuExt keys whose ModuleType value matches moduleTypeName, then deletes the
    /// generated .js scripts from localPath.
    /// </summary>
    static private void UnregisterContextMenuCommandItems(string moduleTypeName, string localPath, bool admin) {
      ADXRegistry prefix = null;
      try {
        if(admin)
          prefix = ADXRegistry.LocalMachine;
        else
          prefix = ADXRegistry.CurrentUser;
        using (ADXRegistry theKey0 = ADXRegistry.OpenSubKey(prefix, @"SOFTWARE\Microsoft\Internet Explorer\MenuExt", true)) {
          if(theKey0.CurrentKey != null) {
            string deletingValue = string.Empty;
            ArrayList deletingKeys = new ArrayList();
            string[] subKeys = theKey0.CurrentKey.GetSubKeyNames();
            for(int i = 0; i < subKeys.Length; i++) {
              using (ADXRegistry subKey = ADXRegistry.OpenSubKey(theKey0, subKeys[i], false)) {
                if (subKey.CurrentKey != null) {
                  // A key without ModuleType reads as an empty string.
                  deletingValue = (string)subKey.CurrentKey.GetValue(@"ModuleType", string.Empty);
                  if(Globals.CompareADXStrings(deletingValue, moduleTypeName))
                    deletingKeys.Add(subKeys[i]);
                }
              }
            }
            // Deleted after the scan, each in its own try, as in the other helpers.
            for(int i = 0; i < deletingKeys.Count; i++) {
              try {
                theKey0.CurrentKey.DeleteSubKeyTree((string)deletingKeys[i]);
              }
              catch {}
            }
          }
        }

        // UnregisterCommandItems deletes the same .js pattern earlier in
        // UnregisterIEModuleInternal, so this pass may find no files.
        if(!String.IsNullOrEmpty(localPath)) {
          string[] files = Directory.GetFiles(localPath, moduleTypeName + ".*.js");
          for(int i = 0; i < files.Length; i++) {
            try {
              File.Delete(files[i]);
            }
            catch {}
          }
        }
      }
      catch {
      }
    }
    #endregion
  }
}
