/*
 * Keeps one team's chat log in a LiteDB-backed store and pages through it, numbering items with
 * consecutive Ids from 0. An in-memory list holds the items that pass the filter. Queries with
 * ignoreOthers read that list, while other queries fetch an Id range from the store. Construction
 * drops the team's stored items, so queries cover only what this instance has inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Chat;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Chat
{
    public class ChatTableStorageHelper
    {
        /// <summary>
        /// Filtered items in Id order: the current user's own items plus any whose UserRole is not
        /// 2; emptied by ClearDb.
        /// </summary>
        private readonly List<ChatItem> _filerChatItems = new List<ChatItem>();
        private readonly int _userId;
        private readonly int _pageSize;
        /// <summary>
        /// Next Id to assign, equal to the number of items inserted since the last clear.
        /// </summary>
        private int _chatIndex;

        private readonly int _teamId;

        public ChatTableStorageHelper(int userId, int pageSize, int teamId)
        {
            _userId = userId;
            _pageSize = pageSize;
            _teamId = teamId;
            ClearDb();
        }

        public void ClearDb()
        {
            _chatIndex = 0;
            _filerChatItems.Clear();
            StorageHelper.Chat.Drop<ChatItem>(_teamId);
        }

        public void Insert(IEnumerable<ChatItem> list)
        {
            foreach (ChatItem chatItem in list)
            {
                // Ids continue from earlier batches; after 5 items, the next batch starts at Id 5.
                chatItem.Id = _chatIndex++;
            }
            _filerChatItems.AddRange(list.Where(ShouldFilter));
            StorageHelper.Chat.Put(list, _teamId);
        }

        public void InsertAtFront(IEnumerable<ChatItem> list)
        {
            // Existing items are read first, then everything is cleared and reinserted with the
            // new list ahead. With 3 stored items and 2 new ones, the new items get Ids 0 and 1
            // and the old ones 2, 3 and 4.
            List<ChatItem> cacheList =  StorageHelper.Chat.GetAll<ChatItem>(_teamId).ToList();
            ClearDb();
            Insert(list);
            Insert(cacheList);
        }

        public List<ChatItem> QueryPrevPage(int endIndex, bool ignoreOthers)
        {
            if (endIndex <= 0)
            {
                return new List<ChatItem>();
            }

            // endIndex is exclusive; with endIndex 25 and a page size of 10, the query covers Ids
            // 15 to 24.
            int startIndex = Math.Max(0, endIndex - _pageSize);
            if (!ignoreOthers)
            {
                return BetweenQuery(startIndex, endIndex, true, false);
            }
            // Takes the last _pageSize matching items below endIndex while keeping them in
            // ascending order.
            return _filerChatItems.Where(item => item.Id < endIndex).Reverse().Take(_pageSize).Reverse().ToList();
        }

        public List<ChatItem> QueryNextPage(int startIndex, bool ignoreOthers)
        {
            // Empty when no Id exists after startIndex; with _chatIndex 10, startIndex 9 returns
            // nothing.
            if (startIndex + 1 >= _chatIndex)
            {
                return new List<ChatItem>();
            }
            int endIndex = startIndex + _pageSize;
            if (!ignoreOthers)
            {
                // startIndex is exclusive and endIndex inclusive; startIndex 9 with a page size of
                // 10 covers Ids 10 to 19.
                return BetweenQuery(startIndex, endIndex, false);
            }
            return _filerChatItems.Where(item => item.Id > startIndex).Take(_pageSize).ToList();
        }

        public List<ChatItem> QueryLastPage(bool ignoreOthers)
        {
            var endIndex = _chatIndex;
           
            var startIndex = Math.Max(0, endIndex - _pageSize);

            if (!ignoreOthers)
            {
                return BetweenQuery(startIndex, endIndex, true, false);
            }
            // The filtered last page counts items, not Ids, so it can span a wider Id range than
            // the unfiltered one.
            return _filerChatItems.Skip(Math.Max(0, _filerChatItems.Count - _pageSize)).ToList();
        }

        public List<ChatItem> QueryLastPage(bool ignoreOthers, int pageSize)
        {
            var endIndex = _chatIndex;

            var startIndex = Math.Max(0, endIndex - pageSize);

            if (!ignoreOthers)
            {
                return BetweenQuery(startIndex, endIndex, true, false);
            }
            return _filerChatItems.Skip(Math.Max(0, _filerChatItems.Count - pageSize)).ToList();
        }

        private List<ChatItem> BetweenQuery(int startIndex, int endIndex, bool startEquals = true, bool endEquals = true)
        {
            CommonLogger.Info(string.Format("Chat Query: startIndex = {0}, endIndex={1}, teamId={2}", startIndex, endIndex, _teamId));
            // startEquals and endEquals choose whether each _id bound is inclusive.
            return StorageHelper.Chat.Get<ChatItem>(LiteDB.Query.And(startEquals ? LiteDB.Query.GTE("_id", startIndex) : LiteDB.Query.GT("_id", startIndex), endEquals ? LiteDB.Query.LTE("_id", endIndex) : LiteDB.Query.LT("_id", endIndex)), _teamId)
                .ToList();
        }

        private bool ShouldFilter(ChatItem item)
        {
            return (item.UserId == _userId) || (item.UserRole != 2);
        }
    }
}
