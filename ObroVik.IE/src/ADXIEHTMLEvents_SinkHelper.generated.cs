/*
 * Receives the document event callbacks of IHTMLDocumentEvents2 and hands each one, with its event
 * object unchanged, to the like-named method of the wrapper held by ADXIEHTMLEvents_BaseLogic.
 * Every handler makes that call inside a try/catch. If the wrapper throws, the exception is
 * wrapped with ADXIEExternalException.Wrap and passed to the module's DoError, so it never leaves
 * the callback. Handlers typed bool return the wrapper's answer, or false after an error, while
 * void handlers only report the error. GetGuid overrides a base member to report the interface's
 * GUID as a string.
 */
namespace ObroVik.IE {
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    
	#region HTMLDocumentEvents_SinkHelper

	/// <summary>
	/// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
	/// this object only through the interfaces it implements, such as IHTMLDocumentEvents2.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	internal class HTMLDocumentEvents_SinkHelper : ADXIEHTMLEvents_BaseLogic, IHTMLDocumentEvents2
	{
		/// <summary>
		/// Only forwards both arguments to the base constructor; the handlers below read them back
		/// as the module and wrapper fields, and neither is checked for null here.
		/// </summary>
		internal HTMLDocumentEvents_SinkHelper(ADXIEModule module, ADXIEHTMLEvents wrapper): base(module, wrapper){}
		
		/// <summary>
		/// Reads the GUID from the IHTMLDocumentEvents2 type and formats it with "D": 32
		/// hexadecimal digits in five hyphen-separated groups, without braces.
		/// </summary>
		internal override string GetGuid()
		{
			return typeof(IHTMLDocumentEvents2).GUID.ToString("D");
		}

		/// <summary>
		/// Each member is an explicit interface implementation, so it can be called only through an
		/// IHTMLDocumentEvents2 reference and adds nothing to the class's own visible members.
		/// </summary>
		bool IHTMLDocumentEvents2.onhelp(Object pEvtObj)
		{
			try
			{
				return wrapper.OnHelp(pEvtObj);
			}
			catch (Exception e)
			{
				// Any Exception is caught, wrapped and reported with this sink as the source;
				// nothing is rethrown, so the error never propagates out of the event callback.
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			// Reached only when the wrapper threw: the handler then answers false, whatever the
			// wrapper would have returned.
			return false;
		}
		bool IHTMLDocumentEvents2.onclick(Object pEvtObj)
		{
			try
			{
				return wrapper.OnClick(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.ondblclick(Object pEvtObj)
		{
			try
			{
				return wrapper.OnDblClick(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		/// <summary>
		/// Void handlers have no result to fall back on, so after an error they simply return once
		/// DoError has been called.
		/// </summary>
		void IHTMLDocumentEvents2.onkeydown(Object pEvtObj)
		{
			try
			{
				wrapper.OnKeyDown(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onkeyup(Object pEvtObj)
		{
			try
			{
				wrapper.OnKeyUp(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		/// <summary>
		/// onkeypress returns the wrapper's bool while onkeydown and onkeyup are void; the return
		/// types follow the interface's signatures, and only the bool handlers can pass a decision
		/// back to the caller.
		/// </summary>
		bool IHTMLDocumentEvents2.onkeypress(Object pEvtObj)
		{
			try
			{
				return wrapper.OnKeyPress(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		void IHTMLDocumentEvents2.onmousedown(Object pEvtObj)
		{
			try
			{
				wrapper.OnMouseDown(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onmousemove(Object pEvtObj)
		{
			try
			{
				wrapper.OnMouseMove(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onmouseup(Object pEvtObj)
		{
			try
			{
				wrapper.OnMouseUp(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onmouseout(Object pEvtObj)
		{
			try
			{
				wrapper.OnMouseOut(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onmouseover(Object pEvtObj)
		{
			try
			{
				wrapper.OnMouseOver(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		/// <summary>
		/// The event object is passed through untouched; no handler here reads or casts it, so its
		/// interpretation is left entirely to the wrapper.
		/// </summary>
		void IHTMLDocumentEvents2.onreadystatechange(Object pEvtObj)
		{
			try
			{
				wrapper.OnReadyStateChange(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		/// <summary>
		/// As with every bool handler, an exception turns the result into false, which is also a
		/// value the wrapper may return on purpose, so the caller cannot tell a failure from a
		/// deliberate false.
		/// </summary>
		bool IHTMLDocumentEvents2.onbeforeupdate(Object pEvtObj)
		{
			try
			{
				return wrapper.OnBeforeUpdate(pEvtObj);
			}
			catch (Exception e)
			{ 
				module.DoError(this, ADXIEExternalException.Wrap(e)); 
			}
			return false;
		}
		void IHTMLDocumentEvents2.onafterupdate(Object pEvtObj)
		{
			try
			{
				wrapper.OnAfterUpdate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		bool IHTMLDocumentEvents2.onrowexit(Object pEvtObj)
		{
			try
			{
				return wrapper.OnRowExit(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		void IHTMLDocumentEvents2.onrowenter(Object pEvtObj)
		{
			try
			{
				wrapper.OnRowEnter(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		bool IHTMLDocumentEvents2.ondragstart(Object pEvtObj)
		{
			try
			{
				return wrapper.OnDragStart(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.onselectstart(Object pEvtObj)
		{
			try
			{
				return wrapper.OnSelectStart(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.onerrorupdate(Object pEvtObj)
		{
			try
			{
				return wrapper.OnErrorUpdate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.oncontextmenu(Object pEvtObj)
		{
			try
			{
				return wrapper.OnContextMenu(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.onstop(Object pEvtObj)
		{
			try
			{
				return wrapper.OnStop(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		/// <summary>
		/// The row and dataset handlers from here on are void and forward the event object the same
		/// way; each interface event needs its own handler and a matching wrapper method.
		/// </summary>
		void IHTMLDocumentEvents2.onrowsdelete(Object pEvtObj)
		{
			try
			{
				wrapper.OnRowsDelete(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onrowsinserted(Object pEvtObj)
		{
			try
			{
				wrapper.OnRowsInserted(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.oncellchange(Object pEvtObj)
		{
			try
			{
				wrapper.OnCellChange(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onpropertychange(Object pEvtObj)
		{
			try
			{
				wrapper.OnPropertyChange(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.ondatasetchanged(Object pEvtObj)
		{
			try
			{
				wrapper.OnDatasetChanged(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.ondataavailable(Object pEvtObj)
		{
			try
			{
				wrapper.OnDataAvailable(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.ondatasetcomplete(Object pEvtObj)
		{
			try
			{
				wrapper.OnDatasetComplete(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onbeforeeditfocus(Object pEvtObj)
		{
			try
			{
				wrapper.OnBeforeEditFocus(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onselectionchange(Object pEvtObj)
		{
			try
			{
				wrapper.OnSelectionChange(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		bool IHTMLDocumentEvents2.oncontrolselect(Object pEvtObj)
		{
			try
			{
				return wrapper.OnControlSelect(pEvtObj);
			}
			catch (Exception e) 
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.onmousewheel(Object pEvtObj)
		{
			try
			{
				return wrapper.OnMouseWheel(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		void IHTMLDocumentEvents2.onfocusin(Object pEvtObj)
		{
			try
			{
				wrapper.OnFocusIn(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onfocusout(Object pEvtObj)
		{
			try
			{
				wrapper.OnFocusOut(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.onactivate(Object pEvtObj)
		{
			try
			{
				wrapper.OnActivate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		void IHTMLDocumentEvents2.ondeactivate(Object pEvtObj)
		{
			try
			{
				wrapper.OnDeactivate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
		}
		/// <summary>
		/// onbeforeactivate and onbeforedeactivate are the last two bool handlers and, like the
		/// others, fall back to false when the wrapper throws.
		/// </summary>
		bool IHTMLDocumentEvents2.onbeforeactivate(Object pEvtObj)
		{
			try
			{
				return wrapper.OnBeforeActivate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
		bool IHTMLDocumentEvents2.onbeforedeactivate(Object pEvtObj)
		{
			try
			{
				return wrapper.OnBeforeDeactivate(pEvtObj);
			}
			catch (Exception e)
			{
				module.DoError(this, ADXIEExternalException.Wrap(e));
			}
			return false;
		}
    }
	#endregion
}
