/*
 * Parameter and event-argument holders with public get/set properties, including a generic emit
 * parameter whose non-generic form keeps its event data as raw JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.UI.Web.Params
{
  public class SupportedApisArg
  {
    public List<String> Apis { get; set; }
  }

  public class EmitParam<T>
  {
    public EventName EventName { get; set; }
    public T EventData { get; set; }
  }

  /// <summary>
  /// Fixes the event data type to JRaw, so the payload is kept as JSON text and not parsed into a
  /// token tree.
  /// </summary>
  public class EmitParam: EmitParam<Newtonsoft.Json.Linq.JRaw>
  {
    public string EventDataString
    {
      // Returns an empty string when EventData or its Value is null, so this getter never returns
      // null.
      get => EventData?.Value?.ToString() ?? string.Empty;
      // Setting wraps the text in a new JRaw; the text is not parsed or checked as JSON at this
      // point.
      set => EventData = new JRaw(value);
    }
  }

  public class LogCreatedEventArg
  {
    public Boolean Debug { get; set; }
    public string Content { get; set; }
  }

  public class BizCreatedEventArg
  {
    public string Key { get; set; }
    public string Payload { get; set; }
  }

  public class StrokePageCreatedArg
  {
    public List<int> CurrentStrokePageIds { get; set; }
  }

  public class CreateStrokePageArg
  {
    public int PageCount { get; set; }
  }

  public class ToggleStrokePageVisibleArg
  {
    public int StrokePageId { get; set; }
    public bool Visible { get; set; }

    public Double Top { get; set; }
    public Double Left { get; set; }
    public Double Scale { get; set; }
  }

  public class ToggleForumEnabledArg
  {
    public bool Enable { get; set; }

    public string Reason { get; set; }
  }

  public class ToggleToolbarItemsEnabled
  {
    public List<int> EnabledIds { get; set; }
  }

  #region room info
  public class GetRoomInfoArg
  {
    public List<String> Keys { get; set; }
  }

  public class RoomInfoArg
  {
    public IRoomInfoProto RoomInfo { get; set; }
  }

  public class RoomInfoForKeyArg
  {
    public Dictionary<string, object> RoomInfo { get; set; }
  }
  #endregion
}
