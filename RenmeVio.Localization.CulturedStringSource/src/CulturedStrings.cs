/*
 * Turns each entry of an embedded resource table into a read-only string property, so code and
 * XAML can fetch text by member name instead of by key. Every getter passes its key to GetString,
 * which asks the one static ResourceManager for that key in the static Culture. Because both are
 * static, every instance returns the same text, and a culture change made through
 * CulturedStringManager affects all instances from the next read on. Nothing is cached here, so
 * each property read is a fresh lookup. The class raises no change notification, so text a binding
 * has already read keeps the old culture until it is read again.
 */
using System.Globalization;
using System.Resources;

namespace RenmeVio.Localization
{
	/// <summary>
	/// The localized strings of CulturedStrings.resx, one property per key, read in the culture set
	/// by CulturedStringManager.SetCurrentCulture. A culture without its own resources falls back to
	/// the English strings.
	/// </summary>
	public class CulturedStrings
	{
		/// <summary>
		/// The base name must match the embedded .resources name (namespace plus resx file name).
		/// If the namespace or the resx file is renamed without updating it, no resources are found
		/// and lookups throw MissingManifestResourceException instead of returning text.
		/// </summary>
		private static readonly ResourceManager _resourceManager =
			new ResourceManager("RenmeVio.Localization.CulturedStrings", typeof(CulturedStrings).Assembly);

		/// <summary>
		/// Static and shared by every instance, and only this assembly can set it. Null is allowed
		/// and means the lookup uses the calling thread's CurrentUICulture, so two threads with
		/// different UI cultures can get different text for the same property.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		/// <summary>
		/// ResourceManager walks the culture's parent chain for each key. For example, with Culture
		/// set to de-DE, "Button_Save" is tried in de-DE, then de, then the neutral resources. A
		/// key found nowhere returns null, not an exception, so a wrong key shows up only as
		/// missing text at run time.
		/// </summary>
		private static string GetString(string aName)
		{
			return _resourceManager.GetString(aName, Culture);
		}

		/// <summary>
		/// Each property passes a string literal equal to its own name, and that literal is the
		/// resx key. A property may be renamed only together with its key, or it will silently
		/// return null.
		/// </summary>
		public string AboutDialog_Text
		{
			get { return GetString("AboutDialog_Text"); }
		}

		public string AddBannerDialog_Caption
		{
			get { return GetString("AddBannerDialog_Caption"); }
		}

		public string AddSearchProviderDialog_Caption
		{
			get { return GetString("AddSearchProviderDialog_Caption"); }
		}

		public string AddSearchProvider_AddedSuccessfully
		{
			get { return GetString("AddSearchProvider_AddedSuccessfully"); }
		}

		public string AddSearchProvider_ChangedSuccessfully
		{
			get { return GetString("AddSearchProvider_ChangedSuccessfully"); }
		}

		public string AddSearchProvider_Deleted
		{
			get { return GetString("AddSearchProvider_Deleted"); }
		}

		public string AddShortcutDialog_Caption
		{
			get { return GetString("AddShortcutDialog_Caption"); }
		}

		public string AddShortcut_ResultMessage
		{
			get { return GetString("AddShortcut_ResultMessage"); }
		}

		public string BannerDialog_Result_AddedSuccess
		{
			get { return GetString("BannerDialog_Result_AddedSuccess"); }
		}

		public string BannerDialog_Result_ChangedSuccess
		{
			get { return GetString("BannerDialog_Result_ChangedSuccess"); }
		}

		public string BannerDialog_Result_DeletedSuccess
		{
			get { return GetString("BannerDialog_Result_DeletedSuccess"); }
		}

		public string Button_Add
		{
			get { return GetString("Button_Add"); }
		}

		public string Button_Cancel
		{
			get { return GetString("Button_Cancel"); }
		}

		public string Button_Save
		{
			get { return GetString("Button_Save"); }
		}

		public string CannotMovePublicShortcut
		{
			get { return GetString("CannotMovePublicShortcut"); }
		}

		public string CommonLinksUpdated_Caption
		{
			get { return GetString("CommonLinksUpdated_Caption"); }
		}

		public string CommonLinksUpdated_Description
		{
			get { return GetString("CommonLinksUpdated_Description"); }
		}

		/// <summary>
		/// The Communication_Err_ group is only text. Mapping a server or connection failure to one
		/// of these properties happens in the code that shows the message, not here.
		/// </summary>
		public string Communication_Err_CannotConnectToServer
		{
			get { return GetString("Communication_Err_CannotConnectToServer"); }
		}

		public string Communication_Err_CommunicationProblem
		{
			get { return GetString("Communication_Err_CommunicationProblem"); }
		}

		public string Communication_Err_DuplicateEmail
		{
			get { return GetString("Communication_Err_DuplicateEmail"); }
		}

		public string Communication_Err_DuplicateUserName
		{
			get { return GetString("Communication_Err_DuplicateUserName"); }
		}

		public string Communication_Err_InvalidEmail
		{
			get { return GetString("Communication_Err_InvalidEmail"); }
		}

		public string Communication_Err_InvalidPassword
		{
			get { return GetString("Communication_Err_InvalidPassword"); }
		}

		public string Communication_Err_InvalidUserName
		{
			get { return GetString("Communication_Err_InvalidUserName"); }
		}

		/// <summary>
		/// The key is spelled exactly as the property is. Changing the spelling on only one side,
		/// or only in the resx, breaks the lookup and the property returns null.
		/// </summary>
		public string Communication_Err_InvalidUserNameOrRassword
		{
			get { return GetString("Communication_Err_InvalidUserNameOrRassword"); }
		}

		public string Communication_Err_ServerBusy
		{
			get { return GetString("Communication_Err_ServerBusy"); }
		}

		public string Communication_Err_UserAccountProblem
		{
			get { return GetString("Communication_Err_UserAccountProblem"); }
		}

		public string DeleteSearchProvider_Caption
		{
			get { return GetString("DeleteSearchProvider_Caption"); }
		}

		public string DeleteSearchProvider_ConfirmDelete
		{
			get { return GetString("DeleteSearchProvider_ConfirmDelete"); }
		}

		public string DeleteShortcut_Caption
		{
			get { return GetString("DeleteShortcut_Caption"); }
		}

		public string DeleteShortcut_ConfirmDelete
		{
			get { return GetString("DeleteShortcut_ConfirmDelete"); }
		}

		public string DeleteShortcut_ResultMessage
		{
			get { return GetString("DeleteShortcut_ResultMessage"); }
		}

		public string EditBannerDialog_Caption
		{
			get { return GetString("EditBannerDialog_Caption"); }
		}

		public string EditSearchProviderDialog_Caption
		{
			get { return GetString("EditSearchProviderDialog_Caption"); }
		}

		public string EditShortcutDialog_Caption
		{
			get { return GetString("EditShortcutDialog_Caption"); }
		}

		public string EditShortcut_ResultMessage
		{
			get { return GetString("EditShortcut_ResultMessage"); }
		}

		/// <summary>
		/// The Err_ strings follow the same lookup as every other property. If the current culture
		/// and its parents lack the key, the property returns null rather than a fallback message.
		/// </summary>
		public string Err_CreateNewUser
		{
			get { return GetString("Err_CreateNewUser"); }
		}

		public string Err_Login
		{
			get { return GetString("Err_Login"); }
		}

		public string Err_UnknownProblem
		{
			get { return GetString("Err_UnknownProblem"); }
		}

		/// <summary>
		/// The FavSource_ strings are display names only. Which import sources exist and what they
		/// read is decided outside this class.
		/// </summary>
		public string FavSource_Contacts
		{
			get { return GetString("FavSource_Contacts"); }
		}

		public string FavSource_DesktopShortcuts
		{
			get { return GetString("FavSource_DesktopShortcuts"); }
		}

		public string FavSource_Folder
		{
			get { return GetString("FavSource_Folder"); }
		}

		public string FavSource_InternetExplorer
		{
			get { return GetString("FavSource_InternetExplorer"); }
		}

		public string FavSource_MozillaFirefox
		{
			get { return GetString("FavSource_MozillaFirefox"); }
		}

		public string FavSource_Opera
		{
			get { return GetString("FavSource_Opera"); }
		}

		public string FavSource_ProgramFiles
		{
			get { return GetString("FavSource_ProgramFiles"); }
		}

		public string FavSource_RecommendedWebsites
		{
			get { return GetString("FavSource_RecommendedWebsites"); }
		}

		public string IconsLibraryDialog_Caption
		{
			get { return GetString("IconsLibraryDialog_Caption"); }
		}

		public string IconsLibraryDialog_DeleteIcon
		{
			get { return GetString("IconsLibraryDialog_DeleteIcon"); }
		}

		public string ImportFavoritesDialog_Caption
		{
			get { return GetString("ImportFavoritesDialog_Caption"); }
		}

		/// <summary>
		/// Any placeholders in the ImportFavorites_ texts are filled by the caller. This getter
		/// returns the raw resource text without formatting it.
		/// </summary>
		public string ImportFavorites_ErrTooMany
		{
			get { return GetString("ImportFavorites_ErrTooMany"); }
		}

		public string ImportFavorites_ResolveConflict_Description
		{
			get { return GetString("ImportFavorites_ResolveConflict_Description"); }
		}

		public string ImportFavorites_ResolveConflict_Details
		{
			get { return GetString("ImportFavorites_ResolveConflict_Details"); }
		}

		public string ImportFavorites_ResultMessage
		{
			get { return GetString("ImportFavorites_ResultMessage"); }
		}

		/// <summary>
		/// These strings may be read before any culture has been set. In that case Culture is still
		/// null and the thread's UI culture is used.
		/// </summary>
		public string InitializeApplication_Caption
		{
			get { return GetString("InitializeApplication_Caption"); }
		}

		public string InitializeApplication_ErrMessage_Failed
		{
			get { return GetString("InitializeApplication_ErrMessage_Failed"); }
		}

		public string InitializeApplication_ErrMessage_ProceedOffline
		{
			get { return GetString("InitializeApplication_ErrMessage_ProceedOffline"); }
		}

		public string LoginDialog_Caption
		{
			get { return GetString("LoginDialog_Caption"); }
		}

		public string Motto
		{
			get { return GetString("Motto"); }
		}

		public string OperationCanceled
		{
			get { return GetString("OperationCanceled"); }
		}

		public string PreImportFavoritesDialog_Caption
		{
			get { return GetString("PreImportFavoritesDialog_Caption"); }
		}

		public string PreImportFavorites_ErrNoSource
		{
			get { return GetString("PreImportFavorites_ErrNoSource"); }
		}

		public string ResolveConflict_Cancel_Description
		{
			get { return GetString("ResolveConflict_Cancel_Description"); }
		}

		public string ResolveConflict_KeepExisting_Caption
		{
			get { return GetString("ResolveConflict_KeepExisting_Caption"); }
		}

		public string ResolveConflict_OverwriteExisting_Caption
		{
			get { return GetString("ResolveConflict_OverwriteExisting_Caption"); }
		}

		/// <summary>
		/// The ResolveShortcutsConflict_ captions and descriptions are separate keys. Each
		/// translation has to supply every one of them, or the missing ones come back as null.
		/// </summary>
		public string ResolveShortcutsConflict_Description
		{
			get { return GetString("ResolveShortcutsConflict_Description"); }
		}

		public string ResolveShortcutsConflict_Details
		{
			get { return GetString("ResolveShortcutsConflict_Details"); }
		}

		public string ResolveShortcutsConflict_Icon_Caption
		{
			get { return GetString("ResolveShortcutsConflict_Icon_Caption"); }
		}

		public string ResolveShortcutsConflict_KeepExistingIconDescription
		{
			get { return GetString("ResolveShortcutsConflict_KeepExistingIconDescription"); }
		}

		public string ResolveShortcutsConflict_KeepExistingUrlDescription
		{
			get { return GetString("ResolveShortcutsConflict_KeepExistingUrlDescription"); }
		}

		public string ResolveShortcutsConflict_OverwriteExistingIconDescription
		{
			get { return GetString("ResolveShortcutsConflict_OverwriteExistingIconDescription"); }
		}

		public string ResolveShortcutsConflict_OverwriteExistingUrlDescription
		{
			get { return GetString("ResolveShortcutsConflict_OverwriteExistingUrlDescription"); }
		}

		public string ResolveShortcutsConflict_Url_Caption
		{
			get { return GetString("ResolveShortcutsConflict_Url_Caption"); }
		}

		/// <summary>
		/// The RunUrl_Err_ key keeps the spelling "Occured" as it stands, so code and resx must
		/// keep matching it.
		/// </summary>
		public string RunUrl_Err_UnknownErrorOccured
		{
			get { return GetString("RunUrl_Err_UnknownErrorOccured"); }
		}

		public string RunUrl_Err_WebAddressEmpty
		{
			get { return GetString("RunUrl_Err_WebAddressEmpty"); }
		}

		public string RunUrl_Err_WebAddressHasWrongFormat
		{
			get { return GetString("RunUrl_Err_WebAddressHasWrongFormat"); }
		}

		public string ShortcutDialog_CreateIn
		{
			get { return GetString("ShortcutDialog_CreateIn"); }
		}

		public string ShortcutDialog_MoveTo
		{
			get { return GetString("ShortcutDialog_MoveTo"); }
		}

		public string Shortcut_Copy
		{
			get { return GetString("Shortcut_Copy"); }
		}

		public string Shortcut_CopyAsSublink
		{
			get { return GetString("Shortcut_CopyAsSublink"); }
		}

		public string Shortcut_EmptyCreateIn
		{
			get { return GetString("Shortcut_EmptyCreateIn"); }
		}

		public string Shortcut_NameAlreadyExists
		{
			get { return GetString("Shortcut_NameAlreadyExists"); }
		}

		public string Shortcut_NameIsNotSpecified
		{
			get { return GetString("Shortcut_NameIsNotSpecified"); }
		}

		public string Shortcut_NameMustStartWith
		{
			get { return GetString("Shortcut_NameMustStartWith"); }
		}

		public string Shortcut_NameMustStartWithLetterOfAlphabet
		{
			get { return GetString("Shortcut_NameMustStartWithLetterOfAlphabet"); }
		}

		public string Shortcut_NameTooLong
		{
			get { return GetString("Shortcut_NameTooLong"); }
		}

		public string Shortcut_ReturnBack
		{
			get { return GetString("Shortcut_ReturnBack"); }
		}

		public string Shortcut_ReturnBack_Description
		{
			get { return GetString("Shortcut_ReturnBack_Description"); }
		}

		public string Shortcut_WrongMoveToPath
		{
			get { return GetString("Shortcut_WrongMoveToPath"); }
		}

		public string Shortcut_WrongMoveToPath_Description
		{
			get { return GetString("Shortcut_WrongMoveToPath_Description"); }
		}

		public string Shortcut_WrongMoveToPath_Details
		{
			get { return GetString("Shortcut_WrongMoveToPath_Details"); }
		}

		/// <summary>
		/// Like every other property, this one returns whatever text the resx holds for the key
		/// "TheEmpty" and adds no meaning of its own.
		/// </summary>
		public string TheEmpty
		{
			get { return GetString("TheEmpty"); }
		}

		public string Update_Available
		{
			get { return GetString("Update_Available"); }
		}

		public string Update_Caption
		{
			get { return GetString("Update_Caption"); }
		}

		/// <summary>
		/// Adding a new string takes both a resx entry and a getter here with the same name. XAML
		/// binds to Source by member name, so a resx entry with no matching property cannot be
		/// reached that way.
		/// </summary>
		public string Update_NoNewVersion
		{
			get { return GetString("Update_NoNewVersion"); }
		}
	}
}
