/*
 * Default title and left / right button texts of a TutorMessageBoxType member.
 */
using System;

namespace Tutor.Foundation.Service
{
    [AttributeUsage(AttributeTargets.Field)]
    public class MessageBoxDisplayAttribute : Attribute
    {
        public MessageBoxDisplayAttribute(string title, string leftButton, string rightButton)
        {
            Title = title;
            LeftButton = leftButton;
            RightButton = rightButton;
        }

        public string Title { get; }

        public string LeftButton { get; }

        public string RightButton { get; }
    }
}
