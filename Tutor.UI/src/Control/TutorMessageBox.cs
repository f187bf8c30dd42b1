/*
 * A modal message box over an owner window: the content, a title and up to two buttons, whose
 * texts default to those of the type's MessageBoxDisplay. The left button answers OK, the right
 * one Cancel (OK when it is the only button); each runs its action after the box closes. A box
 * closed by Hide, or one refused because a box of higher priority is open on the same owner,
 * answers None. A type without a display, given no button texts, gets a single 确定 answering OK.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Service;

namespace Tutor.UI.Control
{
    public static class TutorMessageBox
    {
        private static readonly Dictionary<Window, MessageBoxWindow> OpenBoxes = new Dictionary<Window, MessageBoxWindow>();

        public static MessageBoxResult Show(Window owner, string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null,
            TutorMessageBoxType type = TutorMessageBoxType.Ok, TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal)
        {
            if (owner != null && OpenBoxes.TryGetValue(owner, out var open))
            {
                if (open.Priority > priority)
                {
                    return MessageBoxResult.None;
                }
                open.Close();
            }

            var display = typeof(TutorMessageBoxType).GetField(type.ToString())?.GetCustomAttribute<MessageBoxDisplayAttribute>();
            var left = string.IsNullOrEmpty(leftBtnContent) ? display?.LeftButton : leftBtnContent;
            var right = string.IsNullOrEmpty(rightBtnContent) ? display?.RightButton ?? (string.IsNullOrEmpty(left) ? "确定" : null) : rightBtnContent;

            var box = new MessageBoxWindow
            {
                Title = string.IsNullOrEmpty(title) ? display?.Title ?? string.Empty : title,
                Owner = owner,
                Priority = priority,
            };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            Action chosen = null;
            if (!string.IsNullOrEmpty(left))
            {
                buttons.Children.Add(box.CreateButton(left, MessageBoxResult.OK, () => chosen = leftBtnAction));
            }
            if (!string.IsNullOrEmpty(right))
            {
                var result = string.IsNullOrEmpty(left) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
                buttons.Children.Add(box.CreateButton(right, result, () => chosen = rightBtnAction));
            }
            box.Content = new StackPanel
            {
                Margin = new Thickness(24),
                Children =
                {
                    new TextBlock { Text = content, TextWrapping = TextWrapping.Wrap, MaxWidth = 360 },
                    buttons
                }
            };

            if (owner != null)
            {
                OpenBoxes[owner] = box;
                box.Closed += (s, e) =>
                {
                    if (OpenBoxes.TryGetValue(owner, out var current) && current == box)
                    {
                        OpenBoxes.Remove(owner);
                    }
                };
            }
            box.ShowDialog();
            chosen?.Invoke();
            return box.Result;
        }

        public static void Hide(Window owner)
        {
            if (owner != null && OpenBoxes.TryGetValue(owner, out var open))
            {
                open.Close();
            }
        }

        private sealed class MessageBoxWindow : Window
        {
            public MessageBoxWindow()
            {
                SizeToContent = SizeToContent.WidthAndHeight;
                ResizeMode = ResizeMode.NoResize;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            public TutorMessageBoxPriority Priority { get; set; }

            public MessageBoxResult Result { get; private set; } = MessageBoxResult.None;

            public Button CreateButton(string text, MessageBoxResult result, Action choose)
            {
                var button = new Button { Content = text, MinWidth = 96, Margin = new Thickness(8, 16, 8, 0) };
                button.Click += (s, e) =>
                {
                    Result = result;
                    choose();
                    Close();
                };
                return button;
            }
        }
    }
}
