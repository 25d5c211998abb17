/*
 * Carries the current version, the offered version and that version's Guid for an update notice.
 */
using System;
namespace RenmeVio.Data.Events {
	public class UpdateAvailableEventArgs {
		System.Version _newVersion;
		System.Version _curVersion;
		System.Guid _versionID;

		public Version NewVersion {
			get { return _newVersion; }
			set { _newVersion = value; }
		}

		public Version CurrentVersion {
			get { return _curVersion; }
			set { _curVersion = value; }
		}

		public System.Guid NewVersionID {
			get { return _versionID; }
			set { _versionID = value; }
		}

		/// <summary>
		/// Arguments are stored as given, with no null check or version comparison.
		/// </summary>
		public UpdateAvailableEventArgs( Version aCurVersion, Version aNewVersion, Guid aNewVersionID ) {
			_curVersion = aCurVersion;
			_newVersion = aNewVersion;
			_versionID = aNewVersionID;
		}
	}
}
