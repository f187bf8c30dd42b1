/*
 * Holds the chat messages a view shows, while every incoming message is also written to a local
 * chat table through ChatTableStorageHelper. AddRange stores new messages, shows the allowed ones
 * and trims the view to PageSize. RequestPrePage and RequestNextPage page through storage by the
 * Ids of the first and last shown items, and FireResetNotify rebuilds the view from the newest
 * stored page. Bulk paths set _suppressNotification, change items, then raise one Reset that
 * OnCollectionChanged forwards on the UI thread. _reachDataBaseEnd and CanAddToCollection are the
 * state callers read to decide whether live messages go straight into view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Logic.ViewModel;

namespace Tutor.Logic.Chat
{
    public class ChatItemCollection : ObservableCollection<ChatMessageItem>
    {
        public delegate void OnRequesetPerPageDelegate();

        /// <summary>
        /// While true, OnCollectionChanged drops events outright rather than queuing them, so each
        /// bulk method must raise its own Reset afterwards.
        /// </summary>
        private bool _suppressNotification;
        private readonly int _userId;
        private readonly UserType _userType;
        private readonly List<TeamVo> _teams;
        private readonly bool _withTeamPrefix;
        private readonly ChatTableStorageHelper _chatStorage;
        private bool _reachDataBaseEnd;
        /// <summary>
        /// Running totals of everything passed to AddRange, with and without other students'
        /// messages. RequestNextPage compares them with the last loaded Id.
        /// </summary>
        private int _totalChatItemCount;
        private int _totalNonStudentChatItemCount;

        public int PageSize { get; } = 100;
        
        /// <summary>
        /// When false, AddRange only stores messages and clears _reachDataBaseEnd. FireResetNotify
        /// sets it back to true.
        /// </summary>
        public bool CanAddToCollection { get; set; } = true;
        public bool ShouldIgnoreOtherStudents { get; set; }
        /// <summary>
        /// Number of items the last RequestPrePage added, or 0 if it added none.
        /// </summary>
        public int PrePageChatItemCount { get; set; }

        /// <summary>
        /// Called after AddRangeAtFront has inserted a page and raised its Reset.
        /// </summary>
        public OnRequesetPerPageDelegate PerPageDelegate { get; set; }

        public ChatItemCollection(int userId, UserType userType, List<TeamVo> teams, bool withTeamPrefix, int teamId)
        {
            _userId = userId;
            _userType = userType;
            _teams = teams;
            _withTeamPrefix = withTeamPrefix;
            _chatStorage = new ChatTableStorageHelper(userId, PageSize, teamId);
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotification)
            {
                // Every allowed event, including each Add and RemoveItem from AddRange, is
                // marshalled to the UI thread.
                UIHelper.RunInUIThread(() =>
                {
                    base.OnCollectionChanged(e);
                });
                    
            }
        }

        private bool IsOtherStudent(ChatItem item)
        {
            // A message counts as another student's when its UserRole is 2 and its UserId is not
            // this user's.
            return (item.UserId != _userId) && (item.UserRole == 2);
        }

        public void AddRange(IEnumerable<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            // The list is materialised once, so the counters, the storage insert and the display
            // loop all see the same items.
            List<ChatItem> chatItens = list.ToList();
            _totalChatItemCount += chatItens.Count;
            _totalNonStudentChatItemCount += chatItens.Count(item => !IsOtherStudent(item));
            _chatStorage.Insert(chatItens);
              
            // Messages are already stored at this point, so a later page load or reset can still
            // show them.
            if (!CanAddToCollection)
            {
                _reachDataBaseEnd = false;
                return;
            }
            foreach (ChatItem item in chatItens)
            {
                if (ShouldIgnoreOtherStudents && IsOtherStudent(item))
                {
                    continue;
                }
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            // Drops the oldest items from the front until PageSize remain; for example, 95 shown
            // plus 10 added gives 105, so the first 5 go. Each removal raises its own event.
            if (Count > PageSize)
            {
                int deleteCount = Count - PageSize;
                for (int i = 0; i < deleteCount; i++)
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
            // Taken before the reset reloads the last page, so it reflects whether the view held
            // fewer than PageSize items beforehand.
            bool fromZero = (Count < PageSize);
            FireResetNotify();
            return fromZero;
        }


        public void AddRangeAtFront(IList<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            _suppressNotification = true;
            // Walking backwards keeps the page's order: for [a, b, c] it inserts c, then b, then a
            // in front of the old first item.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Insert(0, list[i].GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            // Cleared before the Reset is raised; otherwise that event would be dropped too.
            _suppressNotification = false;
            OnCollectionChanged(
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            // No trimming happens here, so the view can grow past PageSize while older pages are
            // loaded.
            PerPageDelegate?.Invoke();
        }


        public void AddRangeAtEnd(IList<ChatItem> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            _suppressNotification = true;
            foreach (ChatItem item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            _suppressNotification = false;
            OnCollectionChanged(
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        public bool RequestPrePage()
        {
            PrePageChatItemCount = 0;
            // Id 0 on the first item means there is no stored position to page back from.
            if ((Count == 0) || (this[0].Item.Id == 0))
            {
                return false;
            }
            int endIndex = Items.First().Item.Id;
            if (endIndex <= 0)
            {
                return false;
            }
            List<ChatItem> list = _chatStorage.QueryPrevPage(endIndex, ShouldIgnoreOtherStudents);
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
            // When the view is empty, -1 is passed as the starting Id.
            int startIndex = (Count == 0) ? -1 : Items.Last().Item.Id;
            List<ChatItem> list = _chatStorage.QueryNextPage(startIndex, ShouldIgnoreOtherStudents);
               
            if (list == null || list.Count == 0)
            {
                _reachDataBaseEnd = true;
                return false;
            }

            if (ShouldIgnoreOtherStudents)
            {
                // The end is reached when the last loaded Id equals the matching running total;
                // for example, 250 counted and a page ending at Id 250.
                _reachDataBaseEnd = list.Last().Id == _totalNonStudentChatItemCount;
            }
            else
            {
                _reachDataBaseEnd = list.Last().Id == _totalChatItemCount;
            }

            AddRangeAtEnd(list);
            return true;
        }

        public bool GetReachDataBaseEnd()
        {
            return _reachDataBaseEnd;
        }

        public void FireResetNotify()
        {
            // The view is rebuilt from the newest stored page, so it is at the end by definition;
            // direct adds are re-enabled.
            _reachDataBaseEnd = true;
            _suppressNotification = true;
            Clear();
            var list = _chatStorage.QueryLastPage(ShouldIgnoreOtherStudents);
            foreach (ChatItem item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            _suppressNotification = false;
            CanAddToCollection = true;
            OnCollectionChanged(
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Same reset, except the newest page is read with the given pageSize instead of PageSize.
        /// </summary>
        public void FireResetNotify(int pageSize)
        {
            _reachDataBaseEnd = true;
            _suppressNotification = true;
            Clear();
            var list = _chatStorage.QueryLastPage(ShouldIgnoreOtherStudents, pageSize);
            foreach (ChatItem item in list)
            {
                Add(item.GenerteChatMessage(_userId, _userType, _teams, _withTeamPrefix));
            }
            _suppressNotification = false;
            CanAddToCollection = true;
            OnCollectionChanged(
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Empties both the view and the local table under one Reset. The running totals are left
        /// unchanged.
        /// </summary>
        public void ClearAllMessage()
        {
            _suppressNotification = true;
            this.Clear();
            _chatStorage.ClearDb();
            _suppressNotification = false;
            OnCollectionChanged(
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

    }
}
