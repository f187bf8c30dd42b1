/*
 * Shows up to seven poll choices, each with its vote count split into decimal digits that the
 * template renders as digit images. Setting PollVoteProto rebuilds Items. The two converters map
 * one digit from 0 to 9 to an image resource in the "PollVoteImageSource" dictionary, each with
 * its own key prefix. IsTeacher asks the role service every time it is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Ioc;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.UI.Control
{
    public partial class PollVoteControl : UserControl
    {
        /// <summary>
        /// An ObservableCollection so bound lists see the Clear and Insert calls in UpdateCounts.
        /// </summary>
        public ObservableCollection<PollVoteChoiceItem> Items { get; set; } =
            new ObservableCollection<PollVoteChoiceItem>();
        public PollVoteControl()
        {
            InitializeComponent();
        }

        public bool IsTeacher
        {
            get
            {
                var masterDetailService = SafeIocContainer.GetInstance<Foundation.Service.IUserRoleService>();
                // Falls back to false when no service instance is returned.
                return masterDetailService?.IsTeacher ?? false;
            }
        }

        public static readonly DependencyProperty PollVoteProtoProperty = DependencyProperty.Register("PollVoteProto", typeof(PollVoteProto), typeof(PollVoteControl),new PropertyMetadata(null, OnPollVoteProtoChange));

        private static void OnPollVoteProtoChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PollVoteControl;
            // A null value is ignored, so Items keeps the previous poll's entries.
            if (e.NewValue != null)
            {
                control?.UpdateCounts();
            }
        }

        public PollVoteProto PollVoteProto
        {
            get { return (PollVoteProto)GetValue(PollVoteProtoProperty); }
            set { SetValue(PollVoteProtoProperty, value); }
        }

        /// <summary>
        /// Requires PollVoteProto to be non-null; it is only called from the change callback after
        /// that check.
        /// </summary>
        public void UpdateCounts()
        {
            Items.Clear();
            foreach (var item in PollVoteProto.VoteItem)
            {
                // Stops after seven entries; because each one is inserted at index 0, the seventh
                // choice ends up first and the first ends up last.
                if (Items.Count >= 7)
                {
                    break;
                }
                var choiceItem = new PollVoteChoiceItem { Item = item };
                var count = item.Count;
                var countOne = count % 10;
                var countTen = count % 100 / 10;
                var countHundreds = count % 1000 / 100;
                var countThousands = count % 10000 / 1000;
                // Leading zeros are dropped and inner zeros are kept: 1205 gives [1,2,0,5], 40
                // gives [4,0] and 7 gives [7]. Only the last four digits survive, so 12345 gives
                // [2,3,4,5].
                if (countThousands == 0 && countHundreds == 0 && countTen != 0)
                {
                    choiceItem.CountCollection.Add(countTen);
                }
                if (countThousands == 0 && countHundreds != 0)
                {
                    choiceItem.CountCollection.Add(countHundreds);
                    choiceItem.CountCollection.Add(countTen);
                }
                if (countThousands != 0)
                {
                    choiceItem.CountCollection.Add(countThousands);
                    choiceItem.CountCollection.Add(countHundreds);
                    choiceItem.CountCollection.Add(countTen);
                }
                choiceItem.CountCollection.Add(countOne);
                Items.Insert(0, choiceItem);
            }
        }
    }

    public class PollVoteChoiceItem
    {
        public PollVoteItemProto Item { get; set; }
        public List<int> CountCollection { get; set; } = new List<int>();
    }

    public class PollVoteImageConverter : Foundation.Convert.OneWayValueConverterBase
    {
        /// <summary>
        /// Resolved once when the type is first used, so Application.Current's resources must
        /// already hold the dictionary by then.
        /// </summary>
        private static readonly ResourceHelper VoteImageResourceHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "PollVoteImageSource");
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }
            // The value is parsed from its string form, so both an int and a numeric string work.
            // Anything outside 0–9 yields null and no image.
            var number = int.Parse(value.ToString());
            if (number >= 0 && number <= 9)
            {
                return VoteImageResourceHelper.GetResource($"VoteNumber{number}");
            }
            return null;
        }
    }

    public class PollVoteChoiceCountNumberConverter : Foundation.Convert.OneWayValueConverterBase
    {
        private static readonly ResourceHelper VoteImageResourceHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "PollVoteImageSource");
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }
            var number = int.Parse(value.ToString());
            if (number >= 0 && number <= 9)
            {
                // Same lookup as PollVoteImageConverter, but with the "Number" key prefix instead
                // of "VoteNumber".
                return VoteImageResourceHelper.GetResource($"Number{number}");
            }
            return null;
        }
    }
}
