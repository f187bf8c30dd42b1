/*
 * Plain property bags for audio requests: AudioOptions carries a URL, a loop flag and one string
 * per playback event, while the other classes each carry only identifiers.
 */
using System;

namespace Tutor.UI.Web.Params
{
  #region audio
  public class AudioOptions
  {
    public string Url { get; set; }
    public Boolean Loop { get; set; }
    public string OnLoad { get; set; }
    public string OnLoadError { get; set; }
    public string OnPlay { get; set; }
    public string OnPlayError { get; set; }
    public string OnPause { get; set; }
    public string OnStop { get; set; }  
    public string OnEnd { get; set; }
  }

  public class AudioContext
  {
    public string Id { get; set; }
  }

  public class Sound
  {
    public string Id { get; set; }
  }

  /// <summary>
  /// Pairs an audio context id with a sound id, unlike SoundInfo, which carries only the sound id.
  /// </summary>
  public class AudioInfo
  {
    public string AudioContextId { get; set; }
    public string SoundId { get; set; }
  }

  public class SoundInfo
  {
    public string SoundId { get; set; }
  }
  #endregion
}
