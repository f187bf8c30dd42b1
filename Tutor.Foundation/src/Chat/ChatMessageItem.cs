/*
 * A chat row ready for the chat list: the stored ChatItem, the sender label drawn before the text,
 * the text itself, and whether it is the viewer's own message or a ban or system notice.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Chat
{
    public class ChatMessageItem
    {
        public ChatItem Item { get; set; }

        public string RoleText { get; set; }

        public string Content { get; set; }

        public bool IsSelfMessage { get; set; }

        public bool IsNotChatMessage { get; set; }
    }

    public static class ChatMessageItemExtension
    {
        public static ChatMessageItem GenerteChatMessage(this ChatItem item, int userId, UserType userType, List<TeamVo> teams, bool withTeamPrefix)
        {
            var message = new ChatMessageItem
            {
                Item = item,
                IsSelfMessage = item.UserId == userId,
                IsNotChatMessage = item.IsBanInfo || item.UserId == 0,
                RoleText = string.Empty,
                Content = item.Content ?? string.Empty
            };

            if (item.IsAllBanInfo)
            {
                message.Content = item.IsAllBan ? "已开启全体禁言" : "已解除全体禁言";
            }
            else if (item.IsBanInfo)
            {
                message.Content = $"{item.Nickname}{(item.IsBaned ? "被禁言" : "被解除禁言")}";
            }
            else if (!message.IsNotChatMessage)
            {
                var team = withTeamPrefix ? teams?.FirstOrDefault(t => t.TeamId == item.TeamId) : null;
                var teamPrefix = team == null ? string.Empty : $"[{team.ShortName ?? team.Name}]";
                message.RoleText = $"{teamPrefix}{item.Nickname}: ";
            }

            return message;
        }
    }
}
