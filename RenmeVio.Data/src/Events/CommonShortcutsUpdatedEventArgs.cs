/*
 * Holds the Guid list for a common-shortcuts update; the constructor starts it empty, not null.
 */
using System;
using System.Collections.Generic;

namespace RenmeVio.Data.Events {
	public class CommonShortcutsUpdatedEventArgs {
		List<System.Guid> _ids;

		public List<Guid> IDs {
			get { return _ids; }
			set { _ids = value; }
		}

		public CommonShortcutsUpdatedEventArgs() {
			IDs = new List<Guid>();
		}
	}
}
