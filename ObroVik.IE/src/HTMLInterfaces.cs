/*
 * Lets managed code receive MSHTML page events and identify kinds of element through COM interop.
 * The two event interfaces are marked InterfaceIsIDispatch, so MSHTML reaches a sink only through
 * IDispatch::Invoke, and the runtime routes each call to the method whose DispId matches; names
 * and declaration order play no part. The element interfaces are marked InterfaceIsDual and
 * declare no members, so they carry only a Guid. Testing or casting a COM element against one
 * makes the runtime call QueryInterface with that Guid, and the test is true exactly when the
 * element answers to it.
 */
namespace ObroVik.IE
{
  using System.Runtime.InteropServices;

  // MSHTML interfaces (mshtml.h, mshtmdid.h) declared by hand with their Windows SDK IIDs and
  // DISPIDs: the two event dispinterfaces the page-event sinks implement, and the element
  // interfaces ADXIEHTMLEvents tests with 'is' (a QueryInterface only, so no members).

  /// <summary>
  /// HTMLDocumentEvents2, the document's outgoing event dispinterface.
  /// </summary>
  [ComImport, Guid("3050F613-98B5-11CF-BB82-00AA00BDCE0B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IHTMLDocumentEvents2
  {
    /// <summary>
    /// The same DISPID appears again on IHTMLWindowEvents2.onhelp; DISPIDs are scoped to one
    /// dispinterface, so the two never clash.
    /// </summary>
    [DispId(-2147418102)] bool onhelp([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    /// <summary>
    /// Members declared bool hand their result back to MSHTML through Invoke as the event's return
    /// value, while void members return nothing, so swapping one return type for the other changes
    /// what MSHTML receives.
    /// </summary>
    [DispId(-600)] bool onclick([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-601)] bool ondblclick([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    /// <summary>
    /// Matching is by DispId alone: onkeyup (-604) is declared before onkeypress (-603), and that
    /// order has no effect, whereas changing a DispId silently routes the event to no method or to
    /// the wrong one.
    /// </summary>
    [DispId(-602)] void onkeydown([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-604)] void onkeyup([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-603)] bool onkeypress([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-605)] void onmousedown([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-606)] void onmousemove([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-607)] void onmouseup([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418103)] void onmouseout([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418104)] void onmouseover([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    /// <summary>
    /// The event object arrives as a runtime callable wrapper typed object; its properties are
    /// reachable only by late binding or by casting it to an interface declared with the matching
    /// Guid.
    /// </summary>
    [DispId(-609)] void onreadystatechange([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418108)] bool onbeforeupdate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418107)] void onafterupdate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418106)] bool onrowexit([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418105)] void onrowenter([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418101)] bool ondragstart([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418100)] bool onselectstart([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418099)] bool onerrorupdate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1023)] bool oncontextmenu([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1026)] bool onstop([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418080)] void onrowsdelete([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418079)] void onrowsinserted([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418078)] void oncellchange([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    /// <summary>
    /// An event whose DISPID has no member here is not routed to any method of the sink, so
    /// listening to a further event means adding a member with its exact DISPID.
    /// </summary>
    [DispId(-2147418093)] void onpropertychange([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418098)] void ondatasetchanged([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418097)] void ondataavailable([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418096)] void ondatasetcomplete([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1027)] void onbeforeeditfocus([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1037)] void onselectionchange([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1036)] bool oncontrolselect([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1033)] bool onmousewheel([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1048)] void onfocusin([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1049)] void onfocusout([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1044)] void onactivate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1045)] void ondeactivate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1047)] bool onbeforeactivate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1034)] bool onbeforedeactivate([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
  }

  /// <summary>
  /// HTMLWindowEvents2, the window's outgoing event dispinterface.
  /// </summary>
  [ComImport, Guid("3050F625-98B5-11CF-BB82-00AA00BDCE0B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IHTMLWindowEvents2
  {
    [DispId(1003)] void onload([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1008)] void onunload([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418102)] bool onhelp([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418111)] void onfocus([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(-2147418112)] void onblur([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    /// <summary>
    /// Unlike the other members, onerror receives the error text, the page url and the line number
    /// as three separate arguments instead of an event object; they are matched by position in the
    /// Invoke call, so their order and types must stay as declared.
    /// </summary>
    [DispId(1002)] void onerror(string description, string url, int line);
    [DispId(1016)] void onresize([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1014)] void onscroll([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1017)] void onbeforeunload([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1024)] void onbeforeprint([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
    [DispId(1025)] void onafterprint([MarshalAs(UnmanagedType.IDispatch)] object pEvtObj);
  }

  /// <summary>
  /// With no members declared, the vtable layout from mshtml.h never has to match; adding a member
  /// would require declaring every method before it in its exact order, since dual interfaces are
  /// also called through the vtable.
  /// </summary>
  [ComImport, Guid("3050F1DA-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLAnchorElement
  {
  }

  [ComImport, Guid("3050F265-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLAreaElement
  {
  }

  [ComImport, Guid("3050F2BB-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLButtonElement
  {
  }

  [ComImport, Guid("3050F313-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLFrameElement
  {
  }

  [ComImport, Guid("3050F319-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLFrameSetElement
  {
  }

  [ComImport, Guid("3050F1F7-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLFormElement
  {
  }

  [ComImport, Guid("3050F240-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLImgElement
  {
  }

  [ComImport, Guid("3050F2B2-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLInputButtonElement
  {
  }

  [ComImport, Guid("3050F2AD-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLInputFileElement
  {
  }

  /// <summary>
  /// Only the Guid decides what QueryInterface asks for; the managed name, with or without an
  /// Element suffix, plays no part, while a mistyped Guid makes every test against it false without
  /// any error.
  /// </summary>
  [ComImport, Guid("3050F2C2-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLInputImage
  {
  }

  [ComImport, Guid("3050F2A6-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLInputTextElement
  {
  }

  [ComImport, Guid("3050F32A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLLabelElement
  {
  }

  [ComImport, Guid("3050F205-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLLinkElement
  {
  }

  [ComImport, Guid("3050F20E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLListElement
  {
  }

  [ComImport, Guid("3050F266-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLMapElement
  {
  }

  [ComImport, Guid("3050F2B5-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLMarqueeElement
  {
  }

  [ComImport, Guid("3050F24F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLObjectElement
  {
  }

  [ComImport, Guid("3050F2BC-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLOptionButtonElement
  {
  }

  [ComImport, Guid("3050F211-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLOptionElement
  {
  }

  [ComImport, Guid("3050F1F5-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLParaElement
  {
  }

  [ComImport, Guid("3050F83D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLParamElement
  {
  }

  [ComImport, Guid("3050F20A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLPhraseElement
  {
  }

  [ComImport, Guid("3050F28B-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLScriptElement
  {
  }

  [ComImport, Guid("3050F244-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLSelectElement
  {
  }

  [ComImport, Guid("3050F375-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLStyleElement
  {
  }

  [ComImport, Guid("3050F21E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTable
  {
  }

  [ComImport, Guid("3050F2EB-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTableCaption
  {
  }

  [ComImport, Guid("3050F23D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTableCell
  {
  }

  [ComImport, Guid("3050F23A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTableCol
  {
  }

  [ComImport, Guid("3050F2AA-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTextAreaElement
  {
  }

  [ComImport, Guid("3050F322-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTitleElement
  {
  }

  [ComImport, Guid("3050F23C-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTableRow
  {
  }

  [ComImport, Guid("3050F23B-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLTableSection
  {
  }

  [ComImport, Guid("3050F1D8-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLBodyElement
  {
  }

  [ComImport, Guid("3050F3E7-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLFieldSetElement
  {
  }

  [ComImport, Guid("3050F1D9-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLFontElement
  {
  }

  [ComImport, Guid("3050F25F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLEmbedElement
  {
  }

  [ComImport, Guid("3050F208-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLBlockElement
  {
  }

  /// <summary>
  /// A successful test only shows that the element answers to this interface; since none of these
  /// interfaces declares members, any further use of the element needs other declarations or late
  /// binding.
  /// </summary>
  [ComImport, Guid("3050F1F0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface IHTMLBRElement
  {
  }
}
