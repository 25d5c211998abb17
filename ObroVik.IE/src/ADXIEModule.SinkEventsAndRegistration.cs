/*
 * Connects the module's browser events to a COM connection point and writes the registry entries
 * that let the browser find and load the module. Each event accessor wraps one handler in its own
 * sink helper, advises it on m_ConnectionPoint and keeps the returned cookie. The helper list and
 * the connection point are shared by every event here and are released together when the last
 * handler of any event is removed. RegisterIEModuleInternal creates a temporary instance of the
 * module type and chooses machine-wide or per-user keys. It then passes each command, bar, toolbar
 * and context menu item to its own registration helper, and can finally register the module to
 * load at startup. SetInprocServer and RegisterCommandItem fill in single keys: the loader path
 * under InprocServer32, and a command's extension values, generated script file and icon files.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	public partial class ADXIEModule : Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
        /// <summary>
        /// StatusTextChange is implemented explicitly for ADXIEWebBrowserEvents_Event, so it is
        /// reachable only through that interface; its accessors keep one sink helper per subscribed
        /// handler instead of combining handlers into one delegate.
        /// </summary>
        event ADXIEStatusTextChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.StatusTextChange
        {
            // add creates a fresh helper whose only delegate set here is
            // m_StatusTextChangeDelegate, so the remove loop can tell which event a helper belongs
            // to by which delegate field is non-null.
            add
            {
                // When m_aEventSinkHelpers is null the subscription is dropped without error; in
                // this file the list becomes null when the last handler of any event is removed,
                // and add calls after that do nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_StatusTextChangeDelegate = value;
                    // The helper is listed before advising, so it stays in the list even when no
                    // connection point exists; in that case no cookie is stored here, and remove
                    // skips Unadvise whenever the stored cookie is zero.
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        // Advise registers this helper as a separate sink; subscribing two
                        // handlers means two Advise calls and two cookies.
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        // The cookie is the only handle Unadvise accepts, so it is kept on the
                        // helper it belongs to.
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            // remove drops at most one helper: the first in list order whose StatusTextChange
            // delegate equals value.
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is re-read on each pass, but the loop always breaks right after
                    // RemoveAt, so the index shift caused by the removal is never observed.
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Delegate.Equals compares target and method, so a handler built anew from
                        // the same instance method still matches; helpers for other events have a
                        // null field here and are skipped. Example: adding h twice creates two
                        // helpers, and one remove of h unadvises only the first, leaving h
                        // subscribed once.
                        if (WebBrowserEvents2_SinkHelper.m_StatusTextChangeDelegate != null && WebBrowserEvents2_SinkHelper.m_StatusTextChangeDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise runs after the helper has left the list; a zero cookie
                            // means Advise never ran for this helper, so there is nothing to
                            // disconnect.
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            // Emptying the list tears down the subscription state shared by every
                            // event accessor in this file, not only StatusTextChange.
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                // ReleaseComObject decrements the runtime callable wrapper's
                                // reference count on the connection point before the field is
                                // cleared.
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // A null list is what turns later add calls into no-ops, because
                                // their first check fails.
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// TitleChange follows the same one-helper-per-handler scheme as StatusTextChange, with
        /// m_TitleChangeDelegate as the field that marks a helper as belonging to this event.
        /// </summary>
        event ADXIETitleChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.TitleChange
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_TitleChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Matching looks only at m_TitleChangeDelegate, so a TitleChange remove
                        // never detaches a helper registered for another event, even when the same
                        // delegate object was passed there.
                        if (WebBrowserEvents2_SinkHelper.m_TitleChangeDelegate != null && WebBrowserEvents2_SinkHelper.m_TitleChangeDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            // As in every accessor here, removing the last helper, whatever its
                            // event, releases the shared connection point.
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UpdatePageStatus helpers are marked by m_UpdatePageStatusDelegate; add still needs a
        /// non-null helper list and stores a cookie only when a connection point exists.
        /// </summary>
        event ADXIEUpdatePageStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.UpdatePageStatus
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_UpdatePageStatusDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Only the first matching helper is removed; a handler subscribed several
                        // times needs as many removes.
                        if (WebBrowserEvents2_SinkHelper.m_UpdatePageStatusDelegate != null && WebBrowserEvents2_SinkHelper.m_UpdatePageStatusDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowClosing uses the same per-handler sink, with m_WindowClosingDelegate as its
        /// delegate field.
        /// </summary>
        event ADXIEWindowClosingEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowClosing
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowClosingDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Helpers whose m_WindowClosingDelegate is null belong to other events and
                        // are passed over.
                        if (WebBrowserEvents2_SinkHelper.m_WindowClosingDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowClosingDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowSetHeight, and the WindowSetLeft, WindowSetTop and WindowSetWidth events after it,
        /// each have their own delegate field on the helper; every add sets just one of them, so
        /// one helper carries one handler.
        /// </summary>
        event ADXIEWindowSetHeightEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetHeight
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowSetHeightDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // A matching helper is detached with its own cookie; other WindowSetHeight
                        // helpers keep their cookies and stay advised.
                        if (WebBrowserEvents2_SinkHelper.m_WindowSetHeightDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowSetHeightDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowSetLeft uses the same add/remove pairing, keyed on m_WindowSetLeftDelegate.
        /// </summary>
        event ADXIEWindowSetLeftEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetLeft
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowSetLeftDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    // Without a connection point the helper is listed but not advised, and no
                    // cookie is assigned to it here.
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (WebBrowserEvents2_SinkHelper.m_WindowSetLeftDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowSetLeftDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowSetResizable keeps one helper per handler, identified by
        /// m_WindowSetResizableDelegate.
        /// </summary>
        event ADXIEWindowSetResizableEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetResizable
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowSetResizableDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (WebBrowserEvents2_SinkHelper.m_WindowSetResizableDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowSetResizableDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            // If this was the last helper of any event, both shared fields are
                            // cleared in the same step.
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowSetTop follows the same pattern, keyed on m_WindowSetTopDelegate.
        /// </summary>
        event ADXIEWindowSetTopEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetTop
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowSetTopDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (WebBrowserEvents2_SinkHelper.m_WindowSetTopDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowSetTopDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowSetWidth follows the same pattern, keyed on m_WindowSetWidthDelegate.
        /// </summary>
        event ADXIEWindowSetWidthEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetWidth
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowSetWidthDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (WebBrowserEvents2_SinkHelper.m_WindowSetWidthDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowSetWidthDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SetPhishingFilterStatus is subscribed like the window events: one helper, one Advise and
        /// one cookie per handler.
        /// </summary>
        event ADXIESetPhishingFilterStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.SetPhishingFilterStatus
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_SetPhishingFilterStatusDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        if (WebBrowserEvents2_SinkHelper.m_SetPhishingFilterStatusDelegate != null && WebBrowserEvents2_SinkHelper.m_SetPhishingFilterStatusDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// WindowStateChanged shares the helper list and connection point with all the event
        /// accessors above it.
        /// </summary>
        event ADXIEWindowStateChangedEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowStateChanged
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = new ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    WebBrowserEvents2_SinkHelper.m_WindowStateChangedDelegate = value;
                    this.m_aEventSinkHelpers.Add(WebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int pdwCookie;
                        this.m_ConnectionPoint.Advise(WebBrowserEvents2_SinkHelper, out pdwCookie);
                        WebBrowserEvents2_SinkHelper.m_dwCookie = pdwCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    for (int i = 0; i < this.m_aEventSinkHelpers.Count; ++i)
                    {
                        ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper WebBrowserEvents2_SinkHelper = (ObroVik.IE.ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Only a helper whose m_WindowStateChangedDelegate equals value is
                        // removed; the first such helper in list order is taken.
                        if (WebBrowserEvents2_SinkHelper.m_WindowStateChangedDelegate != null && WebBrowserEvents2_SinkHelper.m_WindowStateChangedDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            if (this.m_ConnectionPoint != null && WebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(WebBrowserEvents2_SinkHelper.m_dwCookie);
                            if (this.m_aEventSinkHelpers.Count == 0)
                            {
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes all registry entries for module type t, working on a temporary instance that the
        /// finally block disposes whether or not registration completed. Any exception ends the
        /// remaining steps without a report, because the catch is empty.
        /// </summary>
        public static void RegisterIEModuleInternal(Type t)
		{
			// isAdmin picks machine-wide keys (HKEY_LOCAL_MACHINE, HKEY_CLASSES_ROOT) or per-user
			// keys (HKEY_CURRENT_USER) for every item registered below.
			bool isAdmin = false;
			ADXIEModule moduleInstance = null;
			// Format "B" writes the GUID with hyphens inside braces,
			// {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, the form used for CLSID subkey names.
			string itemID = t.GUID.ToString("B");

			try
			{
				// Activator.CreateInstance needs a public parameterless constructor; if t is not
				// an ADXIEModule the as cast gives null and the first member access below throws
				// into the empty catch.
				moduleInstance = Activator.CreateInstance(t) as ADXIEModule;
				// The CLSID key is opened read-only just to test whether it exists; the using
				// disposes the wrapper right after the test.
				using (ADXRegistry key = ADXRegistry.LocalMachine.OpenKey("Software\\Classes\\CLSID\\" + itemID, false))
				{
					// An existing CLSID key under HKEY_LOCAL_MACHINE\Software\Classes is taken as a machine-wide
					// registration. Otherwise rootKeyName and rootKey point at the per-user
					// classes branch.
					if (key.CurrentKey != null)
					{
						isAdmin = true;
						rootKeyName = @"HKEY_CLASSES_ROOT\";
						rootKey = ADXRegistry.ClassesRoot;
					}
					else
					{
						rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
						rootKey = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
					}
				}

				// register Buttons
				if (moduleInstance.Commands.Count > 0)
				{
					// Commands are registered by position; i becomes the index written into the
					// generated script, so reordering Commands changes which index each new script
					// passes.
					for (int i = 0; i < moduleInstance.Commands.Count; i++)
					{
						ADXIECommandItem item = moduleInstance.Commands[i];
						// t.FullName becomes the default value of each extension key and the
						// prefix of the generated file names.
						RegisterCommandItem(item, t, i, t.FullName, isAdmin);
					}
				}

				// register Bars
				if (moduleInstance.Bars.Count > 0)
				{
					foreach (ADXIEBarItem item in moduleInstance.Bars)
					{
						// Bar items with no BarType name are skipped.
						if (!string.IsNullOrEmpty(item.BarType))
						{
							// GetType with throwOnError false returns null for a name not found in
							// the module's own assembly, so that bar is skipped; the name must be
							// the full, namespace-qualified type name.
							Type type = t.Assembly.GetType(item.BarType, false);
							if (type != null)
							{
								// Bars are registered against their own control type, with the
								// module's type name passed alongside; moduleInstance.GetType()
								// equals t here because the instance was created from t.
								RegisterBarItem(item, type, moduleInstance.GetType().FullName, isAdmin);
							}
						}
					}
				}

				// register ToolBars
				if (moduleInstance.ToolBars.Count > 0)
				{
					foreach (ADXIEToolBarItem item in moduleInstance.ToolBars)
					{
						if (!string.IsNullOrEmpty(item.ToolBarType))
						{
							// Toolbars resolve ToolBarType the same way; an unknown name skips
							// only that toolbar.
							Type type = t.Assembly.GetType(item.ToolBarType, false);
							if (type != null)
							{
								RegisterToolBarItem(item, type, moduleInstance.GetType().FullName, isAdmin);
							}
						}
					}
				}

				// register ContextMenuItems
				if (moduleInstance.ContextMenu.Count > 0)
				{
					for (int i = 0; i < moduleInstance.ContextMenu.Count; i++)
					{
						ADXIEContextMenuCommandItem item = moduleInstance.ContextMenu[i];
						// Context menu items are passed their position i within ContextMenu, which
						// counts from 0 independently of Commands.
						RegisterContextMenuCommandItem(item, t, i, t.FullName, isAdmin);
					}
				}

				// set load behavior
				if (moduleInstance.LoadBehavior == ADXIELoadBehavior.lbLoadAtStartup)
				{
					// Only lbLoadAtStartup reaches here; other load behaviors skip the CLSID name,
					// the loader path and the Browser Helper Objects entry. With isAdmin the CLSID
					// key is edited through HKEY_CLASSES_ROOT and the entry is created under
					// HKEY_LOCAL_MACHINE.
					if (isAdmin)
					{
						// The CLSID key is opened writable and must already exist; when it does
						// not, CurrentKey is null and neither the name nor the loader path is
						// written.
						using (ADXRegistry key =
							ADXRegistry.ClassesRoot.OpenKey(@"CLSID\" + itemID, true))
						{
							if (key.CurrentKey != null)
							{
								// The CLSID key's default value becomes the module's ModuleName.
								key.CurrentKey.SetValue(string.Empty, moduleInstance.ModuleName);
								// SetInprocServer edits the InprocServer32 subkey of this same
								// CLSID key, so it runs while key is still open inside this using.
								SetInprocServer(key, t);
							}
						}

						// CreateKey makes an entry named by the module's CLSID under the
						// machine-wide Browser Helper Objects key, the list the browser reads to
						// load helper objects.
						using (ADXRegistry key =
							ADXRegistry.LocalMachine.CreateKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + itemID))
						{
							if (key.CurrentKey != null)
							{
								
							}
						}
					}
					else
					{
						// The per-user branch makes the same edits under
						// HKEY_CURRENT_USER\Software\Classes\CLSID.
						using (ADXRegistry key =
							ADXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + itemID, true))
						{
							if (key.CurrentKey != null)
							{
								key.CurrentKey.SetValue(string.Empty, moduleInstance.ModuleName);
								SetInprocServer(key, t);
							}
						}

						// The per-user Browser Helper Objects entry is created under
						// HKEY_CURRENT_USER with the same CLSID name.
						using (ADXRegistry key =
							ADXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + itemID))
						{
							if (key.CurrentKey != null)
							{
								
							}
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Disposal runs on success and after a swallowed exception alike; a null instance,
				// from failed creation or a t that is not an ADXIEModule, is skipped.
				if (moduleInstance != null)
				{
					moduleInstance.Dispose();
					moduleInstance = null;
				}
			}
		}
		/// <summary>
		/// Points the default value of a CLSID key's InprocServer32 subkey at a loader DLL found
		/// next to the add-in assembly; if no loader file exists the value is left unchanged.
		/// </summary>
		private static void SetInprocServer(ADXRegistry key, Type t)
		{
            // The existing subkey is opened for writing; when no key comes back nothing is
            // changed.
            using (ADXRegistry inproc32 = ADXRegistry.OpenSubKey(key, @"InprocServer32", true))
			{
				if (inproc32.CurrentKey != null)
				{
					bool isPredefined = false;
					string originalLoaderFile = string.Empty;

					//  get original loader path from registry
					originalLoaderFile = (string)inproc32.CurrentKey.GetValue("CodeBase", string.Empty);
					// A CodeBase value already stored under InprocServer32 wins; the assembly's
					// own CodeBase is used only when that value is missing or empty.
					if (originalLoaderFile == string.Empty)
					{
						originalLoaderFile = t.Assembly.CodeBase;
					}
					originalLoaderFile = originalLoaderFile.Replace("file:///", string.Empty);
					// Only the folder is kept, for example C:/Addins, and both loader names are
					// looked for there.
					originalLoaderFile = Path.GetDirectoryName(originalLoaderFile);
					// The shared loader name adxloader.dll is tried first.
					string loaderFileName = Path.Combine(originalLoaderFile, "adxloader.dll");

					isPredefined = System.IO.File.Exists(loaderFileName);

					if (!isPredefined)
					{
						// The fallback name carries the assembly's simple name, for example
						// adxloader.MyAddin.dll for an assembly named MyAddin.
						loaderFileName = Path.Combine(originalLoaderFile, "adxloader." + t.Assembly.GetName().Name + ".dll");
						isPredefined = System.IO.File.Exists(loaderFileName);
					}

					// When neither file exists the default value keeps whatever it held before.
					if (isPredefined)
					{
						// The empty value name sets the key's default value, which names the DLL
						// loaded for an in-process COM server.
						inproc32.CurrentKey.SetValue("", loaderFileName);
					}
				}
			}
		}
        /// <summary>
        /// Writes one command as an extension key named by item.CommandGuid, under
        /// HKEY_LOCAL_MACHINE when admin is true and HKEY_CURRENT_USER otherwise; index is the
        /// command's position, used by the generated script. The outer catch absorbs every failure,
        /// so one command that fails does not stop the caller's loop.
        /// </summary>
        private static void RegisterCommandItem(ADXIECommandItem item, Type moduleType, int index, string moduleTypeName, bool admin)
        {

            try
            {
                // Commands without a Caption are not registered at all.
                if (!String.IsNullOrEmpty(item.Caption))
                {
                    ADXRegistry registry = null;
                    string toolbarBtnGUID = item.CommandGuid;

                    if (admin)
                    {
                        registry = ADXRegistry.LocalMachine;
                    }
                    else
                    {
                        registry = ADXRegistry.CurrentUser;
                    }

                    // CreateSubKey creates or opens the extension key; its name is the CommandGuid
                    // string exactly as given.
                    using (ADXRegistry key = ADXRegistry.CreateSubKey(registry, @"SOFTWARE\Microsoft\Internet Explorer\Extensions\" + toolbarBtnGUID))
                    {

                        if (key.CurrentKey != null)
                        {

                            // The key's default value is set to the module's full type name.
                            key.CurrentKey.SetValue(string.Empty, moduleTypeName);

                            // Button caption
                            if (item.ShowInToolbar)
                                key.CurrentKey.SetValue("ButtonText", item.Caption);

                            // Menu item caption
                            if (item.ShowInMenu != ADXIECommandMenuType.cmtNone)
                                key.CurrentKey.SetValue("MenuText", item.Caption);

                            // IE extension CLSID
                            key.CurrentKey.SetValue("CLSID", "{1FBA04EE-3024-11D2-8F1F-0000F87ABD16}");

                            // созд скрипт


                            string tempScriptFile = string.Empty;
                            Uri uriBase = new Uri(moduleType.Assembly.CodeBase);
                            string UserTempPath = Path.GetDirectoryName(uriBase.LocalPath);

                            bool IECustomCommandsNestedType = false;
                            // GetNestedType looks only for a public nested type named
                            // IECustomCommands inside the module type, and its presence decides
                            // which ProgID the script creates.
                            Type NestedType = moduleType.GetNestedType("IECustomCommands");

                            if (NestedType != null)
                                IECustomCommandsNestedType = true;

                            try
                            {
                                // The name joins the module type name and item.GetHashCode(), for
                                // example MyNs.MyModule.12345678.js, so it stays the same only
                                // while that hash does.
                                tempScriptFile = Path.Combine(UserTempPath, moduleTypeName + "." + item.GetHashCode().ToString() + ".js");

                                // An existing script file is reused untouched, so a changed index
                                // or ProgID reaches disk only once the old file is gone.
                                if (!File.Exists(tempScriptFile))
                                {
                                    using (StreamWriter sw = new StreamWriter(tempScriptFile, false))
                                    {
                                        // The file holds a deferred JavaScript block;
                                        // external.menuArguments gives it the browser window the
                                        // command was invoked from.
                                        sw.WriteLine("<SCRIPT LANGUAGE=\"JavaScript\" defer>");
                                        sw.WriteLine("  var parentwin = external.menuArguments;");
                                        sw.WriteLine("  var menuItemInstance;");
                                        if (IECustomCommandsNestedType)
                                        {
                                            // A nested type's full name uses '+', so for module
                                            // MyNs.MyModule the script creates
                                            // ActiveXObject("MyNs.MyModule+IECustomCommands").
                                            sw.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleTypeName + "+IECustomCommands\");");
                                        }
                                        else
                                        {
                                            // Without a nested type the ProgID is the module's
                                            // namespace plus .IECustomCommands, for example
                                            // MyNs.IECustomCommands.
                                            sw.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleType.Namespace + ".IECustomCommands\");");
                                        }
                                        // The position is written as a literal: with index 2 the
                                        // line reads menuItemInstance.ExecuteCommand(parentwin,
                                        // 2);.
                                        sw.WriteLine("  menuItemInstance.ExecuteCommand(parentwin, " + index.ToString() + ");");
                                        sw.WriteLine("  menuItemInstance.Dispose();");
                                        sw.WriteLine("</SCRIPT>");
                                    }
                                }
                                // Script is registered only when the file is on disk, whether it
                                // was written now or left from before; an exception while writing
                                // jumps to the catch, so Script is not set on that run while the
                                // rest of the key is still written.
                                if (File.Exists(tempScriptFile))
                                {
                                    key.CurrentKey.SetValue("Script", "file://" + tempScriptFile);
                                }
                            }
                            catch { }


                            // default visibility
                            key.CurrentKey.SetValue("Default Visible", item.DefaultVisible ? "Yes" : "No");

                            // Only the help menu type adds MenuCustomize; other menu types leave
                            // it out.
                            if (item.ShowInMenu == ADXIECommandMenuType.cmtShowInHelpMenu)
                                key.CurrentKey.SetValue("MenuCustomize", "help");

                            // HelpText becomes the menu item's status bar text only when it is
                            // non-empty.
                            if (!String.IsNullOrEmpty(item.HelpText))
                                key.CurrentKey.SetValue("MenuStatusBar", item.HelpText);


                            // get icon resources
                            string icon = string.Empty;

                            uriBase = new Uri(moduleType.Assembly.CodeBase);
                            UserTempPath = Path.GetDirectoryName(uriBase.LocalPath);

                            // ActiveIcon names a resource as dotted parts: every part but the last
                            // extends the namespace into a resource base name, and the last part
                            // is the key inside that resource set.
                            if (!string.IsNullOrEmpty(item.ActiveIcon))
                            {
                                string sourceIconPath = string.Empty;
                                string[] paths = item.ActiveIcon.Split('.');

                                // Example: "Resources.Icons.Home" splits into Resources, Icons and
                                // Home; the loop builds ".Resources.Icons" and leaves Home as the
                                // key.
                                for (int j = 0; j < paths.Length - 1; j++)
                                {
                                    sourceIconPath += "." + paths[j];
                                }

                                // A name with no dot leaves sourceIconPath empty, so no active
                                // icon is registered.
                                if (!string.IsNullOrEmpty(sourceIconPath))
                                {
                                    // The base name is moduleType.Namespace plus sourceIconPath,
                                    // for example MyNs.Resources.Icons, looked up in the module's
                                    // assembly.
                                    System.Resources.ResourceManager rm =
                                        new System.Resources.ResourceManager(moduleType.Namespace + sourceIconPath, moduleType.Assembly);
                                    // If that resource set cannot be found GetObject throws; this
                                    // call sits outside the inner try, so the outer catch ends the
                                    // method and the inactive icon is not registered either.
                                    object obj = rm.GetObject(paths[paths.Length - 1]);

                                    // An object of any other type, or null for an unknown key, is
                                    // ignored.
                                    if (obj is Icon)
                                    {
                                        FileStream fs = null;
                                        Icon savedIcon = obj as Icon;
                                        try
                                        {
                                            // The target file joins the module type name, the item
                                            // hash and "(Active).ico" in the assembly folder.
                                            icon = Path.Combine(UserTempPath, moduleTypeName + "." + item.GetHashCode().ToString() + "(Active).ico");
                                            // An existing .ico file is kept and only its path is
                                            // registered.
                                            if (!File.Exists(icon))
                                            {
                                                fs = new FileStream(icon, FileMode.Create);
                                                savedIcon.Save(fs);
                                            }

                                            // HotIcon receives the active image path; the Icon
                                            // value below receives the inactive one.
                                            key.CurrentKey.SetValue("HotIcon", icon);
                                        }
                                        catch
                                        {
                                        }
                                        finally
                                        {
                                            // The resource Icon is disposed after saving; the
                                            // stream is flushed and closed only when this run
                                            // created the file.
                                            savedIcon.Dispose();
                                            if (fs != null)
                                            {
                                                fs.Flush();
                                                fs.Close();
                                            }
                                        }
                                    }
                                }
                            }

                            // The inactive icon follows the same resource naming rule as the
                            // active one, with the last dotted part as the key.
                            if (!string.IsNullOrEmpty(item.InactiveIcon))
                            {
                                string sourceIconPath = string.Empty;
                                string[] paths = item.InactiveIcon.Split('.');

                                for (int j = 0; j < paths.Length - 1; j++)
                                {
                                    sourceIconPath += "." + paths[j];
                                }

                                if (!string.IsNullOrEmpty(sourceIconPath))
                                {
                                    System.Resources.ResourceManager rm =
                                        new System.Resources.ResourceManager(moduleType.Namespace + sourceIconPath, moduleType.Assembly);
                                    object obj = rm.GetObject(paths[paths.Length - 1]);

                                    if (obj is Icon)
                                    {
                                        FileStream fs = null;
                                        Icon savedIcon = obj as Icon;
                                        try
                                        {
                                            // The "(Inactive).ico" suffix keeps this file apart
                                            // from the active icon saved for the same item.
                                            icon = Path.Combine(UserTempPath, moduleTypeName + "." + item.GetHashCode().ToString() + "(Inactive).ico");
                                            if (!File.Exists(icon))
                                            {
                                                fs = new FileStream(icon, FileMode.Create);
                                                savedIcon.Save(fs);
                                            }

                                            // The Icon value receives the inactive image path,
                                            // whether the file was just written or already
                                            // existed.
                                            key.CurrentKey.SetValue("Icon", icon);
                                        }
                                        catch
                                        {
                                        }
                                        finally
                                        {
                                            savedIcon.Dispose();
                                            if (fs != null)
                                            {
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
            catch
            {
            }
        }
    }
}
