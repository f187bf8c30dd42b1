/*
 * GETs one page of the student's agenda (episodes), pending or settled. Status and CurrentPage
 * are read at each StartRequest, so one instance serves every page.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class StudentEpisodeListApi : BaseGetApi<StudentEpisodePage>, IDisposable
    {
        private readonly UserType _userType;

        public StudentEpisodeListApi(string status, int currentPage, UserType userType)
        {
            Status = status;
            CurrentPage = currentPage;
            _userType = userType;
        }

        public string Status { get; set; }

        public int CurrentPage { get; set; }

        // An assistant reads the assistants' agenda list, everyone else their own.
        protected override string RequestUrl => _userType == UserType.Assistant
            ? UrlFactory.FormatAssistantEpisodeListUrl(Status, CurrentPage)
            : UrlFactory.FormatEpisodeListUrl(Status, CurrentPage);

        public void Dispose()
        {
            Cleanup();
        }
    }
}
