/*
 * Connects each event of ADXIEWebBrowserEvents_Event to a COM connection point by wrapping every
 * subscribed handler in its own ADXIEWebBrowserEvents2_SinkHelper. An add accessor puts the
 * handler in that helper's field for the event and appends the helper to the shared
 * m_aEventSinkHelpers list. When m_ConnectionPoint is set, the add accessor also calls Advise and
 * keeps the returned cookie on the helper. A remove accessor scans the list for the first helper
 * whose field for the event equals the handler, drops it and calls Unadvise with its cookie. When
 * that helper was the only entry, the connection point is released and both shared fields are set
 * to null, and while m_aEventSinkHelpers stays null every accessor here does nothing.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;
using System.ComponentModel;

namespace ObroVik.IE
{
    public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
    {
        /// <summary>
        /// Explicit interface implementation, so callers reach this event only through an
        /// ADXIEWebBrowserEvents_Event reference. The handler is kept inside a sink helper, not in
        /// a delegate field on this class.
        /// </summary>
        event ADXIEDownloadCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadComplete
        {
            // Each subscription gets its own helper. Adding the same handler twice therefore
            // creates two helpers and makes two Advise calls, and undoing both needs two removes.
            add
            {
                // A null list means no sink bookkeeping is active, for example after the last
                // helper was removed. The subscription is then skipped without an error.
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    // Only the DownloadComplete field is filled in here. Each remove accessor
                    // matches helpers by the field for its own event.
                    ADXIEWebBrowserEvents2_SinkHelper.m_DownloadCompleteDelegate = value;
                    // The helper is listed before Advise runs. It is therefore tracked even when
                    // m_ConnectionPoint is null or when Advise throws.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    // Without a connection point the helper is only recorded and its cookie is
                    // never set here. The remove accessor then skips Unadvise as long as that
                    // cookie is 0.
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The cookie from Advise identifies this one subscription to the
                        // connection point, and Unadvise accepts only that value later, so it is
                        // stored on the helper that owns the handler.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            // Removes at most one helper: the first one, in list order, whose DownloadComplete
            // field equals the handler.
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    // count is read once before the loop. It never goes stale in use, because the
                    // loop breaks right after the single RemoveAt and so never indexes the
                    // shortened list.
                    int count = m_aEventSinkHelpers.Count;
                    // A do-while runs its body before testing the condition, so this count > 0
                    // guard keeps an empty list from being indexed at position 0.
                    if (count > 0) do
                        {
                            // The cast assumes every entry is an
                            // ADXIEWebBrowserEvents2_SinkHelper, which holds for entries added by
                            // these accessors. Any other type would throw InvalidCastException.
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_DownloadCompleteDelegate;
                            // Delegate.Equals compares target and method list, so a separately
                            // created delegate for the same method and object still matches. A
                            // null field means the helper carries no handler for this event.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                // The entry leaves the list before Unadvise runs. If Unadvise
                                // throws, the helper is already gone from the bookkeeping.
                                m_aEventSinkHelpers.RemoveAt(index);
                                // A cookie of 0 is treated as never advised, which covers helpers
                                // that were added while m_ConnectionPoint was null.
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // count is the list size before removal and includes helpers of
                                // every event. Example: with two DownloadComplete helpers and one
                                // OnQuit helper, count is 3, so after one removal the loop breaks
                                // here and the connection point stays for the other two.
                                if (count > 1) break;
                                // Reached only when count was 1, so the removed helper was the
                                // sole entry. ReleaseComObject drops this runtime wrapper's
                                // reference to the connection point.
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Setting both shared fields to null makes every later add and
                                // remove call here stop at its opening null check.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // No match at this index. The scan goes on until index reaches the
                            // original count, and then the call ends with nothing removed.
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// FileDownload follows the DownloadComplete scheme with m_FileDownloadDelegate as its
        /// field. Its helpers share the one connection point with helpers of every other event.
        /// </summary>
        event ADXIEFileDownloadEventHandler_Internal ADXIEWebBrowserEvents_Event.FileDownload
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    // The matching remove accessor compares m_FileDownloadDelegate, so this must
                    // be the field set here.
                    ADXIEWebBrowserEvents2_SinkHelper.m_FileDownloadDelegate = value;
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise hands the helper object itself to the connection point, which is
                        // why its handler field is filled in before this call.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_FileDownloadDelegate;
                            // If a handler is removed twice after one add, the second call finds
                            // no equal field and returns with the list unchanged.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Example: with count 2, one FileDownload helper and one
                                // ProgressChange helper, removing the FileDownload handler leaves
                                // one entry and breaks here. The next removal sees count 1 and
                                // tears the connection down.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// NavigateComplete2 keeps its handler in m_NavigateComplete2Delegate, one helper per
        /// subscription.
        /// </summary>
        event ADXIENavigateComplete2EventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateComplete2
        {
            add
            {
                // Checking the list before creating the helper means no helper object is created
                // once the bookkeeping has been set to null.
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_NavigateComplete2Delegate = value;
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Each helper is advised on its own, so the connection point holds one
                        // sink per subscribed handler, not one sink for the whole module.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_NavigateComplete2Delegate;
                            // Only the NavigateComplete2 field is compared. A helper whose field
                            // holds the same delegate but was created by another event's add is
                            // not the one this field test looks for.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // A sole remaining helper means this removal empties the list.
                                // Only in that case is the connection point given up.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// NavigateError stores its handler in m_NavigateErrorDelegate and is advised through the
        /// shared m_ConnectionPoint.
        /// </summary>
        event ADXIENavigateErrorEventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateError
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_NavigateErrorDelegate = value;
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    // The null test on m_ConnectionPoint lets subscriptions be recorded even when
                    // no connection point is held at that moment.
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        // The cookie is written after Advise returns. If Advise throws, m_dwCookie
                        // is not assigned here.
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    // Example: an empty list gives count 0, so the guard skips the loop and
                    // removing a NavigateError handler does nothing.
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_NavigateErrorDelegate;
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise runs only when both a connection point exists and the
                                // cookie is nonzero, so a helper that was never advised is removed
                                // from the list alone.
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// NewWindow2 uses m_NewWindow2Delegate as its field in the helper.
        /// </summary>
        event ADXIENewWindow2EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow2
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_NewWindow2Delegate = value;
                    // Add appends, so helpers keep subscription order. The remove scan therefore
                    // finds the earliest equal handler first.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // cookie is initialised to 0 only to satisfy definite assignment. Advise
                        // overwrites it through the out parameter.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_NewWindow2Delegate;
                            // The delegate is read into a local of type Delegate so that Equals
                            // works on any handler type.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Example: with count 4, removing one NewWindow2 handler breaks
                                // here and leaves three helpers and the live connection point.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// NewWindow3 keeps its handler in m_NewWindow3Delegate, one helper per subscription.
        /// </summary>
        event ADXIENewWindow3EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow3
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_NewWindow3Delegate = value;
                    // The helper is added to the list even if a later Advise fails, so a removal
                    // can still find it by handler.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The out cookie is the handle that later lets Unadvise detach exactly
                        // this helper from the connection point.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_NewWindow3Delegate;
                            // The null check comes first, so Equals is never called on a missing
                            // field.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (count > 1) break;
                                // Release happens before both fields are set to null, so the
                                // wrapper reference is still reachable when it is released.
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnFullScreen stores its handler in m_OnFullScreenDelegate.
        /// </summary>
        event ADXIEOnFullScreenEventHandler_Internal ADXIEWebBrowserEvents_Event.OnFullScreen
        {
            add
            {
                // While the list is null, subscribing to OnFullScreen leaves no trace, so a later
                // remove of the same handler also finds nothing.
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnFullScreenDelegate = value;
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Each call to this add creates one more advised sink on the shared
                        // connection point.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnFullScreenDelegate;
                            // The first equal helper wins. Later duplicates of the same handler
                            // stay advised until further removes.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // count still holds the pre-removal size. Example: count 1 falls
                                // through to teardown, count 2 or more stops here.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnMenuBar keeps its handler in m_OnMenuBarDelegate.
        /// </summary>
        event ADXIEOnMenuBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnMenuBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnMenuBarDelegate = value;
                    // m_aEventSinkHelpers is shared by all events, so its size reflects
                    // subscriptions across every event, not only OnMenuBar.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise is called only when the connection point is non-null, and the
                        // cookie goes on the same helper that was just listed.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnMenuBarDelegate;
                            // A helper for another event whose OnMenuBar field is null fails this
                            // test, so the scan passes over it.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Other helpers still need the connection point when count exceeds
                                // 1, so it is kept.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnQuit stores its handler in m_OnQuitDelegate.
        /// </summary>
        event ADXIEOnQuitEventHandler_Internal ADXIEWebBrowserEvents_Event.OnQuit
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnQuitDelegate = value;
                    // Listing the helper is the only step that always happens once the list is
                    // non-null. Advise is conditional.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The helper, not the handler, is what the connection point receives as
                        // the sink object.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnQuitDelegate;
                            // Matching relies on delegate equality, not on reference identity of
                            // the helper.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (count > 1) break;
                                // Teardown only follows removal of the last entry, so
                                // m_ConnectionPoint is never released while other helpers remain
                                // listed.
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // After this, subscribing to OnQuit or any other event here is
                                // skipped until m_aEventSinkHelpers is non-null again.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnStatusBar keeps its handler in m_OnStatusBarDelegate.
        /// </summary>
        event ADXIEOnStatusBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnStatusBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnStatusBarDelegate = value;
                    // The new helper goes to the end of the list, after any helpers already there
                    // for any event.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Each OnStatusBar subscription is advised on its own and gets its own
                        // cookie.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnStatusBarDelegate;
                            // Example: with three helpers where only index 2 holds this handler,
                            // indexes 0 and 1 fail the test and the match is removed at index 2.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // A break here exits the do-while, so the loop condition is not
                                // tested again against the now smaller list.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnTheaterMode stores its handler in m_OnTheaterModeDelegate.
        /// </summary>
        event ADXIEOnTheaterModeEventHandler_Internal ADXIEWebBrowserEvents_Event.OnTheaterMode
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnTheaterModeDelegate = value;
                    // The list is what the remove accessor searches, so a helper that was never
                    // listed could not be unadvised through it.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise may fail on the COM side. Because the helper was listed first, it
                        // then stays in the list without a cookie set here.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnTheaterModeDelegate;
                            // The delegate value itself is compared, not its invocation list order
                            // with other subscriptions, since each helper holds just one handler.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // When count is greater than 1, removal ends here with
                                // m_ConnectionPoint and the list both kept.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnToolBar keeps its handler in m_OnToolBarDelegate.
        /// </summary>
        event ADXIEOnToolBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnToolBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnToolBarDelegate = value;
                    // The handler field is already set when the helper is listed, so a concurrent
                    // scan of the list never sees it half set up within this call.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise is skipped entirely if m_ConnectionPoint is null, and m_dwCookie
                        // is then not assigned here.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnToolBarDelegate;
                            // A match ends the scan. Without a match, index runs up to count and
                            // the method returns without change.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // The removed helper is detached from COM before this size check,
                                // so its sink is unadvised whether or not teardown follows.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// OnVisible stores its handler in m_OnVisibleDelegate.
        /// </summary>
        event ADXIEOnVisibleEventHandler_Internal ADXIEWebBrowserEvents_Event.OnVisible
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_OnVisibleDelegate = value;
                    // This append adds to the shared list, which raises the count that later
                    // removals of every event compare against 1.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The cookie returned here is nonzero whenever the remove accessor is to
                        // call Unadvise for this helper.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_OnVisibleDelegate;
                            // Equality uses Delegate.Equals. A lambda created at two different
                            // places does not match even if its body is the same.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Example: the list holds one OnVisible helper only. count is 1,
                                // so the code goes on to release the connection point and clear
                                // both fields.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// PrintTemplateInstantiation keeps its handler in m_PrintTemplateInstantiationDelegate.
        /// </summary>
        event ADXIEPrintTemplateInstantiationEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateInstantiation
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_PrintTemplateInstantiationDelegate = value;
                    // Adding without checking for an existing equal handler means duplicates are
                    // allowed and tracked separately.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise registers this helper with the connection point, and the cookie
                        // is kept for the matching Unadvise.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_PrintTemplateInstantiationDelegate;
                            // Only m_PrintTemplateInstantiationDelegate is inspected, so handlers
                            // for PrintTemplateTeardown are never matched here.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (count > 1) break;
                                // ReleaseComObject is skipped when m_ConnectionPoint is already
                                // null, but the fields are still cleared below.
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// PrintTemplateTeardown stores its handler in m_PrintTemplateTeardownDelegate.
        /// </summary>
        event ADXIEPrintTemplateTeardownEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateTeardown
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_PrintTemplateTeardownDelegate = value;
                    // Listing happens whether or not a connection point is present, so removal can
                    // always find the helper by its handler.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The helper passed to Advise is the same object stored in the list, which
                        // lets the remove path read its cookie back.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_PrintTemplateTeardownDelegate;
                            // A helper created by another event's add leaves this field unset by
                            // that accessor, so the null test passes over it.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // count is compared before the list shrank. Example: count 2 means
                                // one helper remains after removal, so teardown is skipped.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// PrivacyImpactedStateChange keeps its handler in m_PrivacyImpactedStateChangeDelegate.
        /// </summary>
        event ADXIEPrivacyImpactedStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PrivacyImpactedStateChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_PrivacyImpactedStateChangeDelegate = value;
                    // The shared list grows by exactly one entry per subscription to this event.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise and the cookie store happen as one step under the same null
                        // check, so a helper never gets a cookie without an Advise call here.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_PrivacyImpactedStateChangeDelegate;
                            // The loop stops at the first equal handler, so the remaining
                            // duplicates keep receiving events until they too are removed.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Teardown only applies when this removal empties the list of all
                                // events' helpers.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// ProgressChange stores its handler in m_ProgressChangeDelegate.
        /// </summary>
        event ADXIEProgressChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.ProgressChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_ProgressChangeDelegate = value;
                    // The helper stays listed after Advise, and removal reads its cookie from the
                    // list entry.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // One Advise per subscription means frequent progress notifications reach
                        // each subscribed handler through its own sink.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_ProgressChangeDelegate;
                            // An unsubscribe of a handler that was never added scans the whole
                            // list and leaves it unchanged.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Example: five helpers listed, so count is 5. One ProgressChange
                                // removal leaves four and the connection point is kept.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// PropertyChange keeps its handler in m_PropertyChangeDelegate.
        /// </summary>
        event ADXIEPropertyChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PropertyChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_PropertyChangeDelegate = value;
                    // This helper joins helpers of every other event in the same list, which
                    // decides when the connection point is released.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // The cookie identifies this helper's connection, separate from any other
                        // helper advised on the same point.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_PropertyChangeDelegate;
                            // The field read here is specific to PropertyChange, so helpers
                            // holding other events' handlers fail this test.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // Keeping the connection point while other helpers remain lets
                                // their sinks continue after this one is unadvised.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }

        /// <summary>
        /// SetSecureLockIcon stores its handler in m_SetSecureLockIconDelegate.
        /// </summary>
        event ADXIESetSecureLockIconEventHandler_Internal ADXIEWebBrowserEvents_Event.SetSecureLockIcon
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    ADXIEWebBrowserEvents2_SinkHelper.m_SetSecureLockIconDelegate = value;
                    // After this append the helper can be found by the remove accessor even if no
                    // connection point is present.
                    m_aEventSinkHelpers.Add(ADXIEWebBrowserEvents2_SinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int cookie = 0;
                        // Advise returns the cookie through out, and it is copied to the helper so
                        // Unadvise can detach this exact sink.
                        m_ConnectionPoint.Advise(ADXIEWebBrowserEvents2_SinkHelper, out cookie);
                        ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = cookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int index = 0;
                    int count = m_aEventSinkHelpers.Count;
                    if (count > 0) do
                        {
                            ADXIEWebBrowserEvents2_SinkHelper ADXIEWebBrowserEvents2_SinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            Delegate @delegate = ADXIEWebBrowserEvents2_SinkHelper.m_SetSecureLockIconDelegate;
                            // Only a non-null field that equals the handler counts as a match. The
                            // first such helper is the one removed.
                            if (@delegate != null && @delegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                if (m_ConnectionPoint != null && ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) m_ConnectionPoint.Unadvise(ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // A count of 1 means this was the last helper of any event, so the
                                // code releases the connection point and clears both shared
                                // fields.
                                if (count > 1) break;
                                if (m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                }
            }
        }
    } //endClass
} //endNameSpace
