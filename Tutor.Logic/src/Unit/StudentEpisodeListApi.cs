/*
 * Requests one page of the student's episode list filtered by status and publishes the result
 * through the default MvvmLight Messenger rather than through handlers. StartRequest starts a
 * background task that queues an HTTP GET for 20 items on the given page. On an OK response the
 * body is parsed with EpisodePageItemConverter into a StudentEpisodePage sent as a
 * StudentEpisodeListMessage; a non-OK response sends its status code, and a transport error is
 * reported as BadRequest. Dispose disposes the background task.
 */
using System;
using System.Threading.Tasks;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using GalaSoft.MvvmLight.Messaging;

namespace Tutor.Logic.Unit
{
    public class StudentEpisodeListApi : IDisposable
    {
        private Task _task;

        public void StartRequest(string status, int currentpage)
        {
            // Each call replaces _task, so Dispose only reaches the most recent request's task.
            _task = Task.Factory.StartNew(() => GetEpisodeList(status, currentpage));
        }
        private void GetEpisodeList(string status, int currentPage)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", " student get episode list");
            ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatEpisodeListUrl(status, currentPage, 20, false), HttpGetResponseType.String) { StartHandler = () => { }, CompleteHandler = OnComplete, ErrorHandler = OnError, ClientHandler = Foundation.HTTP.ExtraHttpHandler.GetCookieHandler });
        }

        private void OnError(BaseMessage message)
        {
            // The original error message is not inspected; every transport failure is reported to
            // listeners as BadRequest.
            Messenger.Default.Send(new StudentEpisodeListMessage { StatusCode = System.Net.HttpStatusCode.BadRequest });
        }

        private void OnComplete(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;

            if (httpMessage != null && httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var studentPage = JsonHelper.StringToObjectWithConverter<StudentEpisodePage>(httpMessage.Response.ToString(), new EpisodePageItemConverter());
                Messenger.Default.Send(new StudentEpisodeListMessage(httpMessage) { ResultPage = studentPage });
            }
            else
            {

                // Listeners receive the server's own non-OK status code with no result page.
                Messenger.Default.Send(new StudentEpisodeListMessage { StatusCode = httpMessage.StatusCode });
            }

        }

        public void Dispose()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }


    }
}
