/*
 * Keeps a capped, UI-bound window of chat messages over a local chat table. Every message given to
 * AddRange is stored first and shown only if allowed. RequestPrePage and RequestNextPage move the
 * window by loading stored pages before the first or after the last shown Id. FireResetNotify
 * rebuilds the window from the newest page. CanAddToCollection, ShouldIgnoreOtherStudents and
 * _reachDataBaseEnd are shared state that decide whether new messages appear at once or wait in
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Util;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Json;

namespace Tutor.Logic.Chat
{
    public class ChatItemCollection : ObservableCircularCollection<ChatMessageItem, CircularList<ChatMessageItem>>
    {
        public delegate void OnRequesetPerPageDelegate();
        /// <summary>
        /// When true, other students' messages are skipped by AddRange and the flag is passed to
        /// every storage page query.
        /// </summary>
        public bool ShouldIgnoreOtherStudents { get; set; }

        /// <summary>
        /// Caps the view after AddRange and is also the page size given to the storage helper.
        /// </summary>
        public int PageSize { get; } = 100;
        private readonly int _userId;
        private readonly UserType _userType;
        private readonly List<TeamVo> _teams;
        private readonly bool _withTeamPrefix;
        private readonly ChatTableStorageHelper _chatStorage;
        /// <summary>
        /// Set when the newest stored page is loaded; AddRange clears it when it stores messages
        /// without showing them.
        /// </summary>
        private bool _reachDataBaseEnd;
        private int _totalChatItemCount;
        private int _totalNonStudentChatItemCount;

        public int PrePageChatItemCount { get; set; }
        public OnRequesetPerPageDelegate PerPageDelegate { get; set; }

        /// <summary>
        /// While false, AddRange only stores messages; both FireResetNotify overloads set it back
        /// to true.
        /// </summary>
        public bool CanAddToCollection { get; set; } = true;

        public ChatItemCollection(int userId, UserType userType, List<TeamVo> teams, bool withTeamPrefix, int teamId)
        {
            _userId = userId;
            _userType = userType;
            _teams = teams;
            _withTeamPrefix = withTeamPrefix;
            _chatStorage = new ChatTableStorageHelper(userId, PageSize, teamId);
        }

        /// <summary>
        /// Change notifications go through UIHelper.RunInUIThread instead of being raised directly
        /// on the caller's thread.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            UIHelper.RunInUIThread(() => { base.OnCollectionChanged(e); });
        }

        private bool IsOtherStudent(ChatItem item)
        {
            return item.UserId != _userId && item.UserRole == 2;
        }

        public void AddRange(IEnumerable<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            // Materialised once so the counters, the storage insert and the display loop all work
            // on the same items.
            var tmpList = list.ToList();
            _totalChatItemCount += tmpList.Count;
            _totalNonStudentChatItemCount += tmpList.Count(item => !IsOtherStudent(item));
            _chatStorage.Insert(tmpList);
            // Hidden messages are already stored, so later paging or a reset can still bring them
            // into view.
            if (!CanAddToCollection)
            {
                _reachDataBaseEnd = false;
                return;
            }

            foreach (var item in tmpList)
            {
                if (ShouldIgnoreOtherStudents && IsOtherStudent(item))
                {
                    continue;
                }
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            // Oldest items are dropped from the front until PageSize remain, e.g. 95 shown plus 10
            // added gives 105, so the first 5 are removed.
            if (Count > PageSize)
            {
                var removeCount = Count - PageSize;
                for (var i = 0; i < removeCount; i++)
                {
                    RemoveItem(0);
                }
            }
        }

        public bool InsertChatItemsAtFront(IEnumerable<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            _chatStorage.InsertAtFront(list);
            // Measured before the reset reloads the last page, so it tells whether the view held
            // fewer than PageSize items beforehand.
            var needClearOldItems = Count < PageSize;
            FireResetNotify();
            return needClearOldItems;
        }

        public void AddRangeAtFront(IList<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            // Going backwards keeps the list's order: for [a, b, c] it inserts c, then b, then a,
            // leaving a, b, c ahead of the old first item.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                Insert(0, list[i].GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            // No trimming happens here, so the view can grow past PageSize while earlier pages are
            // loaded.
            PerPageDelegate?.Invoke();
        }

        public void AddRangeAtEnd(IList<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            foreach (var item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
        }

        public bool RequestPrePage()
        {
            // Reset first so the count is 0 whenever this call loads nothing.
            PrePageChatItemCount = 0;
            if (Count == 0 || this[0].Item.Id == 0)
            {
                return false;
            }
            var id = Items.First().Item.Id;
            if (id <= 0)
            {
                return false;
            }
            var list = _chatStorage.QueryPrevPage(id, ShouldIgnoreOtherStudents);
            if (list == null || list.Count == 0)
            {
                return false;
            }
            PrePageChatItemCount = list.Count;
            AddRangeAtFront(list);
            return true;
        }

        public bool RequestNextPage()
        {
            var id = Count == 0 ? -1 : Items.Last().Item.Id;
            var list = _chatStorage.QueryNextPage(id, ShouldIgnoreOtherStudents);
            if (list == null || list.Count == 0)
            {
                _reachDataBaseEnd = true;
                return false;
            }
            // Compares the last loaded Id with the running count kept by AddRange, using
            // _totalNonStudentChatItemCount when other students are ignored; e.g. 250 counted and
            // a page ending at Id 250 marks the end.
            _reachDataBaseEnd = ShouldIgnoreOtherStudents ? list.Last().Id == _totalNonStudentChatItemCount : list.Last().Id == _totalChatItemCount;
            AddRangeAtEnd(list);
            return true;
        }

        public bool GetReachDataBaseEnd()
        {
            return _reachDataBaseEnd;
        }

        //fire reset to quickly update UI
        public void FireResetNotify()
        {
            // Rebuilds the view from the newest stored page and re-enables direct adds, so
            // messages stored while CanAddToCollection was false become visible.
            _reachDataBaseEnd = true;
            Clear();
            var list = _chatStorage.QueryLastPage(ShouldIgnoreOtherStudents);
            foreach (var item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            CanAddToCollection = true;
        }
        //fire reset to quickly update UI
        public void FireResetNotify(int pageSize)
        {
            // Same reset, but the newest page is read with the given pageSize instead of PageSize.
            _reachDataBaseEnd = true;
            Clear();
            var list = _chatStorage.QueryLastPage(ShouldIgnoreOtherStudents, pageSize);
            foreach (var item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            CanAddToCollection = true;
        }

        public void ClearAllMessage()
        {
            Clear();
            _chatStorage.ClearDb();
        }
    }
}
