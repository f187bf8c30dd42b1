/*
 * Runs a paged product search for a view and exposes the results and hint states as bindable
 * properties. StartSearch builds one SearchProductApi per page, passing a cursor that starts at
 * "0" and is then replaced by each response's EndCursor, so later calls continue where the
 * previous page stopped. Results are applied on the UI thread: a first load replaces the list,
 * later loads append to it, and an empty list or a first-load error shows a hint instead. Only one
 * request runs at a time, and SearchCompleted tells listeners which kind of load finished.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public class SearchProductsPageViewModel : TutorViewModelBase
    {
        private readonly ILoadingService _loadingService;

        private readonly IToastService _toastService;

        private ObservableCollection<BaseProductListItemVo> _products = new ObservableCollection<BaseProductListItemVo>();

        private int _columnsCount = 3;

        private Thickness _uniformGridMargin = new Thickness(20, 0, 20, 0);

        private bool _reachProductListEnd;

        /// <summary>
        /// Paging cursor sent with the next request; "0" marks the start, and it is reset to "0"
        /// whenever a search begins as a first load.
        /// </summary>
        private string _startCursor = "0";

        /// <summary>
        /// Latest request; its IsExecuting flag blocks new searches while it is in flight.
        /// </summary>
        private SearchProductApi _searchApi;

        private Visibility _networkErrorHintVisibility = Visibility.Collapsed;

        private Visibility _noContentHintVisibility = Visibility.Collapsed;

        /// <summary>
        /// Marked obsolete as an error so code cannot call it, while PreferredConstructor lets the
        /// IoC container pick it; it passes null services and seeds one sample product for the
        /// designer.
        /// </summary>
        [PreferredConstructor, Obsolete("design only", true)]
        public SearchProductsPageViewModel(IBaseProductListItemService baseProductListItemService) : this((ILoadingService) null, (IToastService) null)
        {
            this.Products.Add(baseProductListItemService.ProductListItem);
        }

        public SearchProductsPageViewModel(ILoadingService loadingService, IToastService toastService)
        {
            this._loadingService = loadingService;
            this._toastService = toastService;
        }

        public ObservableCollection<BaseProductListItemVo> Products
        {
            get
            {
                return this._products;
            }
            set
            {
                this.Set<ObservableCollection<BaseProductListItemVo>>((() => this.Products), ref this._products, value);
            }
        }

        public int ColumnsCount
        {
            get
            {
                return this._columnsCount;
            }
            set
            {
                this.Set<int>((() => this.ColumnsCount), ref this._columnsCount, value);
            }
        }

        public Thickness UniformGridMargin
        {
            get
            {
                return this._uniformGridMargin;
            }
            set
            {
                this.Set<Thickness>((() => this.UniformGridMargin), ref this._uniformGridMargin, value);
            }
        }

        public bool ReachProductListEnd
        {
            get
            {
                return this._reachProductListEnd;
            }
            set
            {
                this.Set<bool>((() => this.ReachProductListEnd), ref this._reachProductListEnd, value);
            }
        }

        public Visibility NetworkErrorHintVisibility
        {
            get
            {
                return this._networkErrorHintVisibility;
            }
            set
            {
                this.Set<Visibility>((() => this.NetworkErrorHintVisibility), ref this._networkErrorHintVisibility, value);
            }
        }

        public Visibility NoContentHintVisibility
        {
            get
            {
                return this._noContentHintVisibility;
            }
            set
            {
                this.Set<Visibility>((() => this.NoContentHintVisibility), ref this._noContentHintVisibility, value);
            }
        }
        
        public event Action<bool> SearchCompleted;

        public void StartSearch(string text, bool isFirstLoading)
        {
            if (isFirstLoading)
            {
                this._startCursor = "0";
                this.ReachProductListEnd = false;
            }
            // The reset above runs before this check, so a new first load clears the end flag, but
            // a request still executing makes the call return without showing loading or sending
            // anything.
            if (string.IsNullOrWhiteSpace(text) || this.ReachProductListEnd || this._searchApi != null && this._searchApi.IsExecuting)
            {
                return;
            }
            this._loadingService.ShowLoading();
            this.NetworkErrorHintVisibility = Visibility.Collapsed;
            this.NoContentHintVisibility = Visibility.Collapsed;
            this._searchApi = new SearchProductApi(this._startCursor, text.Trim());
            // Hides loading on the calling thread, then applies cursor and collection changes on
            // the UI thread, where the bound ObservableCollection raises its change events.
            this._searchApi.CompleteHandler = (Action<CursorRangeVo>)(m =>
            {
                this._loadingService.HideLoading();
                UIHelper.RunInUIThread((Action)(() =>
                {
                    this._startCursor = m.EndCursor;
                    if (isFirstLoading)
                    {
                        this.Products.Clear();
                    }
                    foreach (BaseProductListItemVo item in m.List)
                    {
                        this.Products.Add(item);
                    }
                    if (this.Products.Count == 0)
                    {
                        this.NoContentHintVisibility = Visibility.Visible;
                    }
                    // An EndCursor of "0" once products exist is taken as the end of the list; for
                    // example, a page with items and EndCursor "0" sets ReachProductListEnd, so
                    // later non-first calls return early.
                    if (this.Products.Count > 0 && this._startCursor == "0")
                    {
                        this.ReachProductListEnd = true;
                    }
                    if (this.SearchCompleted != null)
                    {
                        this.SearchCompleted(isFirstLoading);
                    }
                }));
            });
            // On failure the cursor is left unchanged, so the same page is requested again next
            // time; a first load clears the list and shows the network hint, while later pages
            // only show a toast.
            this._searchApi.ErrorHandler = (Action<ApiErrorMessage>)(e => UIHelper.RunInUIThread((Action)(() =>
            {
                this._loadingService.HideLoading();
                if (isFirstLoading)
                {
                    this.Products.Clear();
                    this.NetworkErrorHintVisibility = Visibility.Visible;
                }
                else
                {
                    this._toastService.ShowToast("课程获取失败", true);
                }
            })));
            // Registers the request with the base class's cleanup list before starting it.
            this.AddToCleanupList((ICleanupable) this._searchApi);
            this._searchApi.StartRequest();
        }
    }
}
