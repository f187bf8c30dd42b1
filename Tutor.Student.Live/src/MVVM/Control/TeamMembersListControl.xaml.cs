/*
 * Filters the team's students by a nickname substring into MatchingStudents, which the ListBox
 * shows, and lets a caller move and read the selection from the keyboard. Setting MatchingStrings
 * reruns the filter through its change callback. An empty filter yields a single placeholder
 * entry, while no data or no match collapses the whole control. Clicking an item hands the current
 * selection to the OnListItemMouseLeftButtonDown callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// TeamMembersListControl.xaml 的交互逻辑
    /// </summary>
    public partial class TeamMembersListControl
    {

        #region DependencyProperty

        public static readonly DependencyProperty OnListItemMouseLeftButtonDownProperty =
            DependencyProperty.Register("OnListItemMouseLeftButtonDown", typeof(Action<StudentVo>),
                typeof(TeamMembersListControl), new PropertyMetadata(null));

        public Action<StudentVo> OnListItemMouseLeftButtonDown
        {
            get { return (Action<StudentVo>) GetValue(OnListItemMouseLeftButtonDownProperty); }
            set { SetValue(OnListItemMouseLeftButtonDownProperty, value); }
        }

        public static readonly DependencyProperty TeamMembersDetailProperty =
            DependencyProperty.Register("TeamMembersDetail", typeof(TeamMembersDetailVo),
                typeof(TeamMembersListControl), new PropertyMetadata(null));

        public TeamMembersDetailVo TeamMembersDetail
        {
            get { return (TeamMembersDetailVo) GetValue(TeamMembersDetailProperty); }
            set { SetValue(TeamMembersDetailProperty, value); }
        }

        public static readonly DependencyProperty MatchingStringsProperty =
            DependencyProperty.Register("MatchingStrings", typeof(string),
                typeof(TeamMembersListControl), new PropertyMetadata(null, OnMatchingStringsChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes, so assigning the same filter twice
        /// does not rebuild the list.
        /// </summary>
        private static void OnMatchingStringsChanged(DependencyObject d, 
            DependencyPropertyChangedEventArgs e)
        {
            (d as TeamMembersListControl)?.MatchStudentNickName();
        }

        public string MatchingStrings
        {
            get { return (string) GetValue(MatchingStringsProperty); }
            set { SetValue(MatchingStringsProperty, value); }
        }

        #endregion

        public ObservableCollection<StudentVo> MatchingStudents { get; } = new ObservableCollection<StudentVo>();

        public TeamMembersListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the list from scratch each time, so earlier matches never linger.
        /// </summary>
        public void MatchStudentNickName()
        {
            MatchingStudents.Clear();
            // Shown again for each new filter; no data or no match below collapses it.
            ControlRoot.Visibility = Visibility.Visible;

            if (string.IsNullOrEmpty(MatchingStrings))
            {
                // The placeholder has Id -1 and is selected, standing for the whole team rather
                // than one student.
                MatchingStudents.Add(new StudentVo
                {
                    NickName = "所有人",
                    Id = -1,
                    AvatarId = string.Empty
                });
                MatchingStudentNickNameList.SelectedIndex = 0;
                return;
            }
            // A null TeamMembersDetail leaves the list empty and collapses the control.
            if (TeamMembersDetail == null)
            {
                ControlRoot.Visibility = Visibility.Collapsed;
                return;
            }
            foreach (var student in TeamMembersDetail.Students)
            {
                // Contains is ordinal and case-sensitive; for example, filter "an" on "Diana"
                // matches and stores MatchingIndex 2.
                if (student.NickName.Contains(MatchingStrings))
                {
                    student.MatchingIndex = student.NickName.IndexOf(MatchingStrings);
                    MatchingStudents.Add(student);
                }
            }

            // The collection is sorted in place after all matches are added.
            MatchingStudents.Sort();

            if (MatchingStudents.Count <= 0)
            {
                ControlRoot.Visibility = Visibility.Collapsed;
            }

            MatchingStudentNickNameList.SelectedIndex = 0;
        }

        /// <summary>
        /// Wraps around: with 3 items, index 2 becomes 3 % 3 = 0, the first item.
        /// </summary>
        public void SelectNextItem()
        {
            if (MatchingStudents.Count == 0)
            {
                return;
            }
            MatchingStudentNickNameList.SelectedIndex = (++MatchingStudentNickNameList.SelectedIndex)%MatchingStudents.Count;
            MatchingStudentNickNameList.ScrollIntoView(MatchingStudentNickNameList.SelectedItem);
        }

        public void SelectPreItem()
        {
            // Index 0, or -1 when nothing is selected, wraps to the last item.
            if (MatchingStudentNickNameList.SelectedIndex <= 0)
            {
                MatchingStudentNickNameList.SelectedIndex = MatchingStudents.Count - 1;
                return;
            }
            MatchingStudentNickNameList.SelectedIndex--;
            MatchingStudentNickNameList.ScrollIntoView(MatchingStudentNickNameList.SelectedItem);
        }

        public StudentVo GetSelectedItem()
        {
            return (StudentVo) MatchingStudentNickNameList.SelectedItem;
        }

        private void TeamMembersListControl_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Becoming visible always resets the selection to the first entry.
            if ((bool) e.NewValue)
            {
                MatchingStudentNickNameList.SelectedIndex = 0;
            }
        }

        private void NickNameGird_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnListItemMouseLeftButtonDown?.Invoke((StudentVo)MatchingStudentNickNameList.SelectedItem);
        }
    }
}
