using System;
using System.Collections.Generic;

namespace RenmeVio.Core
{
  /// <summary>
  /// A hub of events known by name, so that skins and controls can reach the main window's
  /// handlers without a reference to it, for example "SearchProvider_IsQuickyChanged".
  /// </summary>
  public static class WHEventManager
  {
    private static readonly Dictionary<string, EventHandler> _handlers =
      new Dictionary<string, EventHandler>();

    /// <summary>
    /// Subscribes aHandler to the event named aEventName.
    /// </summary>
    public static void AddHandler(string aEventName, EventHandler aHandler)
    {
      EventHandler handlers;
      _handlers.TryGetValue(aEventName, out handlers);
      _handlers[aEventName] = handlers + aHandler;
    }

    /// <summary>
    /// Calls every handler of the event named aEventName; an event nobody subscribed does nothing.
    /// </summary>
    public static void RaiseEvent(string aEventName, object aSender, EventArgs aEventArgs)
    {
      EventHandler handlers;
      if (_handlers.TryGetValue(aEventName, out handlers))
      {
        handlers(aSender, aEventArgs);
      }
    }
  }
}
