/*
 * Holds the state for one ranking cell: a named collection of rank-cell view models, plus four
 * flags that track loading and loading-error display separately for the whole cell and for a
 * segment. Every property setter goes through the base class's Set and passes the property as a
 * lambda expression. The class has no logic of its own; callers set the flags and the items.
 */
#region

using System.Collections.ObjectModel;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;

#endregion

namespace Tutor.Student.MVVM.View {
	public class CoinRankCell : TutorViewModelBase {
		#region CoinItems

		private ObservableCollection<MentorRankCellViewModel> _coinItems;

		/// <summary>
		/// Only replacing the whole collection goes through Set; adding or removing items changes
		/// the ObservableCollection itself, which raises its own collection-change events.
		/// </summary>
		public ObservableCollection<MentorRankCellViewModel> CoinItems {
			get => _coinItems;
			set => Set(() => CoinItems, ref _coinItems, value);
		}

		#endregion CoinItems

		#region ShowLoading

		private bool _showLoading;

		public bool ShowLoading {
			get => _showLoading;
			set => Set(() => ShowLoading, ref _showLoading, value);
		}

		#endregion ShowLoading

		#region SegmentShowLoading

		private bool _segmentShowLoading;

		public bool SegmentShowLoading {
			get => _segmentShowLoading;
			set => Set(() => SegmentShowLoading, ref _segmentShowLoading, value);
		}

		#endregion SegmentShowLoading

		#region ShowLoadingErrorControl

		private bool _showLoadingErrorControl;

		public bool ShowLoadingErrorControl {
			get => _showLoadingErrorControl;
			set => Set(() => ShowLoadingErrorControl, ref _showLoadingErrorControl, value);
		}

		#endregion ShowLoadingErrorControl

		#region SegmentShowLoadingErrorControl

		private bool _segmentLoadingErrorControl;

		public bool SegmentShowLoadingErrorControl {
			get => _segmentLoadingErrorControl;
			set => Set(() => SegmentShowLoadingErrorControl, ref _segmentLoadingErrorControl, value);
		}

		#endregion

		#region Name

		private string _name;

		public string Name {
			get => _name;
			set => Set(() => Name, ref _name, value);
		}

		#endregion Name
	}
}
