namespace RenmeVio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public global::System.Guid CurrentSearchProviderId {
            get {
                return ((global::System.Guid)(this["CurrentSearchProviderId"]));
            }
            set {
                this["CurrentSearchProviderId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public global::System.Guid CurrentLanguageId {
            get {
                return ((global::System.Guid)(this["CurrentLanguageId"]));
            }
            set {
                this["CurrentLanguageId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public global::System.Guid CurrentLocationId {
            get {
                return ((global::System.Guid)(this["CurrentLocationId"]));
            }
            set {
                this["CurrentLocationId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CurrentAutologinUserName {
            get {
                return ((string)(this["CurrentAutologinUserName"]));
            }
            set {
                this["CurrentAutologinUserName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string StoredUserNames {
            get {
                return ((string)(this["StoredUserNames"]));
            }
            set {
                this["StoredUserNames"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentlyVisitedWebsites {
            get {
                return ((string)(this["RecentlyVisitedWebsites"]));
            }
            set {
                this["RecentlyVisitedWebsites"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RecentSearchQueries {
            get {
                return ((string)(this["RecentSearchQueries"]));
            }
            set {
                this["RecentSearchQueries"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ShowMessageAgainFlags {
            get {
                return ((string)(this["ShowMessageAgainFlags"]));
            }
            set {
                this["ShowMessageAgainFlags"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public string CurrentSkin {
            get {
                return ((string)(this["CurrentSkin"]));
            }
            set {
                this["CurrentSkin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double PanelOpacity {
            get {
                return ((double)(this["PanelOpacity"]));
            }
            set {
                this["PanelOpacity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double PanelZoom {
            get {
                return ((double)(this["PanelZoom"]));
            }
            set {
                this["PanelZoom"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAutohidePanel {
            get {
                return ((bool)(this["IsAutohidePanel"]));
            }
            set {
                this["IsAutohidePanel"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDropSpotDisplayed {
            get {
                return ((bool)(this["IsDropSpotDisplayed"]));
            }
            set {
                this["IsDropSpotDisplayed"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double DropSpotPositionX {
            get {
                return ((double)(this["DropSpotPositionX"]));
            }
            set {
                this["DropSpotPositionX"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double DropSpotPositionY {
            get {
                return ((double)(this["DropSpotPositionY"]));
            }
            set {
                this["DropSpotPositionY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double DropSpotSize {
            get {
                return ((double)(this["DropSpotSize"]));
            }
            set {
                this["DropSpotSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double PanelPositionX {
            get {
                return ((double)(this["PanelPositionX"]));
            }
            set {
                this["PanelPositionX"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double PanelPositionY {
            get {
                return ((double)(this["PanelPositionY"]));
            }
            set {
                this["PanelPositionY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double DelayBeforeHidePanel {
            get {
                return ((double)(this["DelayBeforeHidePanel"]));
            }
            set {
                this["DelayBeforeHidePanel"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double DelayBeforeShowPanel {
            get {
                return ((double)(this["DelayBeforeShowPanel"]));
            }
            set {
                this["DelayBeforeShowPanel"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Top")]
        public string DockTo {
            get {
                return ((string)(this["DockTo"]));
            }
            set {
                this["DockTo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsRunWhenWindowsStarts {
            get {
                return ((bool)(this["IsRunWhenWindowsStarts"]));
            }
            set {
                this["IsRunWhenWindowsStarts"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibilityLocationBar {
            get {
                return ((bool)(this["VisibilityLocationBar"]));
            }
            set {
                this["VisibilityLocationBar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibilityLoginBar {
            get {
                return ((bool)(this["VisibilityLoginBar"]));
            }
            set {
                this["VisibilityLoginBar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibilitySearchBar {
            get {
                return ((bool)(this["VisibilitySearchBar"]));
            }
            set {
                this["VisibilitySearchBar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibilityAdBar {
            get {
                return ((bool)(this["VisibilityAdBar"]));
            }
            set {
                this["VisibilityAdBar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VisibilityAddressBar {
            get {
                return ((bool)(this["VisibilityAddressBar"]));
            }
            set {
                this["VisibilityAddressBar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string CurrentCultureName {
            get {
                return ((string)(this["CurrentCultureName"]));
            }
            set {
                this["CurrentCultureName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string QuickSearchProviders {
            get {
                return ((string)(this["QuickSearchProviders"]));
            }
            set {
                this["QuickSearchProviders"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAutoCheckForNewFavorites {
            get {
                return ((bool)(this["IsAutoCheckForNewFavorites"]));
            }
            set {
                this["IsAutoCheckForNewFavorites"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CodeFavoritesIE {
            get {
                return ((string)(this["CodeFavoritesIE"]));
            }
            set {
                this["CodeFavoritesIE"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsFirstLaunchWizardBeenDisplayed {
            get {
                return ((bool)(this["IsFirstLaunchWizardBeenDisplayed"]));
            }
            set {
                this["IsFirstLaunchWizardBeenDisplayed"] = value;
            }
        }
    }
}
