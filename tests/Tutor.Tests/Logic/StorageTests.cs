/*
 * Exercises ChatTableStorageHelper over a small chat table. Rows are inserted, then read back in
 * pages of two in three ways: forward from an id, backward from an id and from the end, each with
 * and without the flag that narrows the rows. Rows are then prepended. Each test passes its own
 * number as the third constructor argument, and the same number reads the whole table through
 * StorageHelper.Chat.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Chat;
using Tutor.Logic.Chat;
using Tutor.Logic.Storage;
using Xunit;

namespace Tutor.Tests.Logic
{
    // Not beside RoomViewModelTests: entering a room drops the chat database.
    [Collection("Local HTTP server as system proxy")]
    public class ChatTableStorageHelperTests
    {
        [Fact]
        public void Chat_rows_keep_their_ids_from_0_and_page_back_in_order()
        {
            // Page size 2 over three rows; LiteDB must not replace id 0 with an automatic id.
            var storage = new ChatTableStorageHelper(7, 2, 987654);
            storage.Insert(new List<ChatItem>
            {
                new ChatItem { UserId = 7, Content = "a" },
                new ChatItem { UserId = 8, UserRole = 2, Content = "b" },
                new ChatItem { UserId = 9, UserRole = 1, Content = "c" }
            });

            // With three rows of ids 0 to 2 and pages of two, the last page holds ids 1 and 2.
            Assert.Equal(new[] { "b", "c" }, storage.QueryLastPage(false).Select(item => item.Content));
            Assert.Equal(new[] { "a" }, storage.QueryPrevPage(1, false).Select(item => item.Content));
            Assert.Equal(new[] { 1, 2 }, storage.QueryNextPage(0, false).Select(item => item.Id));
            // With the flag set, row b drops out, so the last page is a and c.
            Assert.Equal(new[] { "a", "c" }, storage.QueryLastPage(true).Select(item => item.Content));

            storage.InsertAtFront(new List<ChatItem> { new ChatItem { UserId = 5, Content = "z" } });
            Assert.Equal(new[] { "z", "a", "b", "c" }, StorageHelper.Chat.GetAll<ChatItem>(987654).Select(item => item.Content));
            Assert.Equal(4, StorageHelper.Chat.Count<ChatItem>(987654));
        }

        [Fact]
        public void Filtered_chat_pages_back_and_forth_one_page_at_a_time()
        {
            var storage = new ChatTableStorageHelper(7, 2, 987655);
            storage.Insert(Enumerable.Range(0, 5).Select(i => new ChatItem { UserId = 7, Content = "m" + i }).ToList());

            // Five rows have ids 0 to 4, so the page before id 4 is the two nearest ids, 2 and 3,
            // not the oldest two.
            Assert.Equal(new[] { 2, 3 }, storage.QueryPrevPage(4, true).Select(item => item.Id));
            Assert.Equal(new[] { 1, 2 }, storage.QueryNextPage(0, true).Select(item => item.Id));
        }
    }
}
