/*
 * Downloads one keynote PDF resource for an episode into a per-episode cache folder, trying a list
 * of servers in order. QueueOneTask is the entry point: it builds the target path, rejects a path
 * that resolves outside the episode folder, reports success at once when a valid cached file
 * already exists, and otherwise queues a KeynoteDownloadTask on the shared thread pool. Run tries
 * each server until one download also passes validation, calls MoveTempFile, and reports through
 * CompleteHandler, or reports through ErrorHandler when no server worked. Locker is set in a
 * finally block so anything waiting on the task is released on every path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.URL;

namespace Tutor.Logic.ThreadTask
{
  public class KeynoteDownloadTask : QueuedTask
  {
    /// <summary>
    /// Full local path of the target file, computed by QueueOneTask as cache folder, then episode
    /// id, then resource id.
    /// </summary>
    private string _fileName;
    private int _episodeId;
    private KeynoteResourceItem _item;
    private IEnumerable<ServerItem> _servers;

    /// <summary>
    /// Copied unchanged into both the completion and the error message; Run never derives it from
    /// the server that actually served the file.
    /// </summary>
    public bool IsCdnServer { get; set; }

    public bool IsLastServer { get; set; }

    public bool IsCheckSumRight { get; set; }

    /// <summary>
    /// Run reads ResourceId from this property rather than from _item, so it must be set before
    /// Run; QueueOneTask sets it to the same item passed to the constructor.
    /// </summary>
    public KeynoteResourceItem ResourceItem { get; set; }

    public KeynoteDownloadTask(string fileName, KeynoteResourceItem item, int episodeId, IEnumerable<ServerItem> servers)
    {
      // The resource id doubles as the task's unique id in the queue.
      UniqueId = item.ResourceId;
      TaskName = "download file: " + fileName;
      _fileName = fileName;
      _item = item;
      _servers = servers;
      _episodeId = episodeId;
    }

    public KeynoteDownloadTask()
    {
      // A task built without arguments has no servers or file to work with, so it is marked as not
      // executable.
      CanBeExecuted = false;
    }

    /// <summary>
    /// The _disposed flag makes a second Dispose a no-op. Locker is nulled here while Run's finally
    /// calls Locker.Set, so dispose only after Run has returned.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (!_disposed)
        {
          _disposed = true;
          SafeDisposer<System.Threading.ManualResetEvent>.DisposeMe(Locker);
          Locker = null;
        }
      }
    }

    public override void Run()
    {
      try
      {
        bool isDownLoaded = false;
        // Servers are tried in enumeration order; the first whose download succeeds and validates
        // wins. An empty sequence goes straight to the error report below.
        foreach (var server in _servers)
        {
          // The URL is rebuilt per server from its base URL and CDN flag plus the episode and
          // resource ids; the using block disposes each downloader, including on continue and
          // break.
          using (var downloader = new FileDownloader(UrlFactory.FormatPdfResourceUrl(new ResourceServerItem { BaseUrl = server.ServerUrl, IsCdnServer = server.IsCdnServer }, _episodeId, _item.ResourceId), _fileName, _item))
          {
            if (downloader.Download())
            {
              // A download that fails validation is not moved into place; the loop moves on to the
              // next server.
              if (!downloader.validateResourceItem())
                continue;

              // Runs only after validation, so the final file name only ever receives a validated
              // download.
              downloader.MoveTempFile();

              CompleteHandler?.Invoke(new DownloadMessage
              {
                ExecutionState = Foundation.Thread.TaskExecutionState.Completed,
                StatusCode = HttpStatusCode.OK,
                ExtraData = downloader.FileName,
                IsLastServer = IsLastServer,
                IsCdnServer = IsCdnServer,
                ResourceId = ResourceItem.ResourceId
              });

              isDownLoaded = true;
              // Stops at the first good server so later servers are not contacted.
              break;
            }
          }
        }

        if (!isDownLoaded)
        {
          // Unlike the completion message this one carries no StatusCode, and ExtraData is the
          // intended path rather than a downloaded file.
          ErrorHandler?.Invoke(new DownloadMessage
          {
            ExecutionState = Foundation.Thread.TaskExecutionState.Completed,
            ExtraData = _fileName,
            IsLastServer = IsLastServer,
            IsCdnServer = IsCdnServer,
            ResourceId = ResourceItem.ResourceId
          });
        }
      }
      finally
      {
        // Set in finally so a waiter is released on success, on failure and on an exception from a
        // downloader or handler.
        Locker.Set();
      }
    }

    /// <summary>
    /// Returns the thread id the task went to, or the incoming threadId unchanged when nothing was
    /// queued. A threadId of -1 lets the pool choose a thread and marks it killable; any other
    /// value pins the task to that thread and it is not killable.
    /// </summary>
    public static int QueueOneTask(
      IEnumerable<ServerItem> servers,
      int episodeId,
      KeynoteResourceItem item,
      int threadId,
      bool toHead = false,
      Action<BaseMessage> completeHandler = null,
      Action<BaseMessage> errorHandler = null)
    {
      string pageFolder = Path.Combine(FileHelper.GetCacheFolder(), episodeId.ToString());
      FileHelper.CreateDirectory(pageFolder);
      // The resource id is used directly as the file name, so its content decides where the file
      // lands; the check below guards that.
      string PdfFile = Path.Combine(pageFolder, item.ResourceId);

      // For example a resource id of "../x" resolves to the cache folder itself, outside the
      // episode folder, so the error handler fires and nothing is downloaded.
      if (!IsInsideFolder(pageFolder, PdfFile))
      {
        errorHandler?.Invoke(new DownloadMessage
        {
          ExecutionState = Foundation.Thread.TaskExecutionState.Completed,
          ExtraData = PdfFile,
          IsLastServer = false,
          IsCdnServer = true,
          ResourceId = item.ResourceId
        });
        return threadId;
      }

      // A cached file that still validates is reported as completed immediately, with no thread
      // used; the message always claims a CDN, non-last server.
      if (File.Exists(PdfFile) && item.validateKeynoteResource(PdfFile))
      {
        if (completeHandler != null)
          completeHandler.Invoke(new DownloadMessage
          {
            ExecutionState = Foundation.Thread.TaskExecutionState.Completed,
            StatusCode = HttpStatusCode.OK,
            ExtraData = PdfFile,
            IsLastServer = false,
            IsCdnServer = true,
            ResourceId = item.ResourceId
          });
        return threadId;
      }

      // The pool receives a killable task only when the caller passed -1; reset is false and
      // toHead lets urgent downloads jump the queue.
      threadId = ThreadPool.QueueOneTask(
        new KeynoteDownloadTask(PdfFile, item, episodeId, servers)
        {
          ResourceItem = item,
          CompleteHandler = completeHandler,
          ErrorHandler = errorHandler,
        },
        threadId: threadId,
        canKill: threadId == -1,
        reset: false,
        toHead: toHead,
        threadInfoBuilder: () => new DownloadThreadInfo());

      return threadId;
    }

    /// <summary>
    /// Normalises both paths and compares them case-insensitively. With folder C:\cache\12 the root
    /// becomes C:\cache\12\ (trailing separator added), so C:\cache\12\a.pdf passes while
    /// C:\cache\123\a.pdf fails, because the sibling folder merely shares a prefix.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
      string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

  }
}
