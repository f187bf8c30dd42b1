/*
 * Keeps a two-part lesson list (pending and finished) for a grid view that shows ColumnsCount
 * items per row. It fetches pages from GetProductsApi, filtered by the selected subject and type
 * and passed from page to page by a cursor. Each response is split by Finished. AlignList trims
 * each part to whole rows, and the leftover items wait in _cacheList until the next page merges
 * them back in. Any filter change or refresh restarts from cursor "0". Loading more pages is
 * refused once the server returns end cursor "0".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Collection;
using Tutor.Logic.ViewModel;
using Tutor.Student.Const;

namespace Tutor.Student.MVVM.Control
{
  public class LessonListViewModel : TutorViewModelBase
  {
    /// <summary>
    /// Server paging cursor. "0" asks for the first page, and after a page loads it holds that
    /// page's EndCursor.
    /// </summary>
    private string _preCursor = "0";

    /// <summary>
    /// Set while a request runs. RequestLessonListIfNeeded drops every call until a complete or
    /// error handler clears it.
    /// </summary>
    private bool _isRequesting;

    private readonly ILoadingService _loadingService;

    private readonly IToastService _toastService;

    private readonly IScrollViewerService _scrollViewerService;

    /// <summary>
    /// Items cut off the end of a partial row by AlignList, pending and finished mixed.
    /// PretreatCacheData splits them back by Finished when the next page arrives.
    /// </summary>
    private List<BaseProductListItemVo> _cacheList = new List<BaseProductListItemVo>();

    private ProductFilterEntriesVo _subjectFilterEntry;

    private ProductFilterEntriesVo _typeFilterEntry;

    private OptionVo _currentSelectedSubject;

    private OptionVo _currentSelectedType;

    private bool _reachLessonListEnd;

    private int _columnsCount = 3;

    private bool _noLessonUnderCurrentFilter;

    private bool _noLessonUnderAllFilter;

    private bool _isNetworkError;

    private Visibility _lessonListErrorAreaVisibility = Visibility.Collapsed;

    private Visibility _lessonListViewVisibility = Visibility.Collapsed;

    private Thickness _finishedLessonLabelMargin = new Thickness(20, 28, 15, 0);

    public int CurrentPageSize { get; set; } = 20;

    public ObservableRangeCollection<BaseProductListItemVo> PendingLesson { get; } = new ObservableRangeCollection<BaseProductListItemVo>();

    public ObservableRangeCollection<BaseProductListItemVo> FinishedLesson { get; } = new ObservableRangeCollection<BaseProductListItemVo>();

    /// <summary>
    /// Pushes merged lists into the bound collections. Once the end is reached, everything is shown
    /// untrimmed. Otherwise the finished list is always trimmed to whole rows. The pending list is
    /// trimmed only when finished holds fewer than ColumnsCount items, and with 3 columns that
    /// means 0 to 2 finished items.
    /// </summary>
    private void AlignLessonList(List<BaseProductListItemVo> pendingList, List<BaseProductListItemVo> finishedList)
    {
      if (!pendingList.Any() && !finishedList.Any())
      {
        PendingLesson.Clear();
        FinishedLesson.Clear();
      }
      else
      {if (ReachLessonListEnd)
      {
        PendingLesson.ReplaceAll(pendingList);
        FinishedLesson.ReplaceAll(finishedList);
      }
      else
      {PendingLesson.ReplaceAll((finishedList.Count < ColumnsCount) ? AlignList(pendingList) : pendingList);
      FinishedLesson.ReplaceAll(AlignList(finishedList));}}
    }

    /// <summary>
    /// Returns the longest whole-row prefix and caches the rest. With 3 columns and 8 items,
    /// multiple is 2 and remainder is 2, so items 6 and 7 go to _cacheList and the first 6 are
    /// returned. With 2 items, all of them are cached and an empty list is returned.
    /// </summary>
    private List<BaseProductListItemVo> AlignList(List<BaseProductListItemVo> list)
    {
      if (list.Count < ColumnsCount)
      {
        _cacheList.AddRange(list);
        return new List<BaseProductListItemVo>();
      }

      var multiple = list.Count / ColumnsCount;

      var remainder = list.Count % ColumnsCount;

      if (multiple > 0)
      {
        _cacheList.AddRange(list.GetRange(multiple * ColumnsCount, remainder));
        return new List<BaseProductListItemVo>(list.GetRange(0, multiple * ColumnsCount));
      }
      return list;
    }

    public int ColumnsCount
    {
      get => _columnsCount;
      set
      {
        // The equality check skips re-aligning when the value is unchanged.
        if (_columnsCount == value)
        {
          return;
        }

        Set(() => ColumnsCount, ref _columnsCount, value);
        // Re-aligns only the items on screen. Anything already in _cacheList stays there until the
        // next page.
        if (PendingLesson.Any() || FinishedLesson.Any())
        {
          AlignLessonList(PendingLesson.ToList(), FinishedLesson.ToList());
        }
      }
    }

    public ProductFilterEntriesVo SubjectFilterEntry
    {
      get => _subjectFilterEntry;
      set => Set(() => SubjectFilterEntry, ref _subjectFilterEntry, value);
    }

    public ProductFilterEntriesVo TypeFilterEntry
    {
      get => _typeFilterEntry;
      set => Set(() => TypeFilterEntry, ref _typeFilterEntry, value);
    }

    public OptionVo CurrentSelectedSubject
    {
      get => _currentSelectedSubject;
      set
      {
        // The click is logged only when a previous selection exists, so the first assignment is
        // not logged.
        if (_currentSelectedSubject != null)
        {
          Tutor.Logic.Frog.FrogHelper.AddFrogItem(StudentFrog.MyLesson.Click("subjectFilter"));
        }
        
        Set(() => CurrentSelectedSubject, ref _currentSelectedSubject, value);
        RaisePropertyChanged("CurrentDisplayFilterName");
        // Runs on every assignment, even of the same option. No request is made until both the
        // subject and the type are selected.
        RefreshLessonList(true);
      }
    }

    public OptionVo CurrentSelectedType
    {
      get => _currentSelectedType;
      set
      {
        if (_currentSelectedType != null)
        {
          Tutor.Logic.Frog.FrogHelper.AddFrogItem(StudentFrog.MyLesson.Click("categoryFilter"));
        }
        Set(() => CurrentSelectedType, ref _currentSelectedType, value);
        RaisePropertyChanged("CurrentDisplayFilterName");
        RefreshLessonList(true);
      }
    }

    /// <summary>
    /// Joins the names of the selected options that are not "all", using "、". A specific subject
    /// with type "all" gives just the subject name. Both set to "all" gives an empty string.
    /// </summary>
    public string CurrentDisplayFilterName
    {
      get
      {
        var filterName = string.Empty;
        if (CurrentSelectedSubject != null && !CurrentSelectedSubject.IsAllFilter)
        {
          filterName += CurrentSelectedSubject.Name;
        }
        if (CurrentSelectedType != null && !CurrentSelectedType.IsAllFilter)
        {
          if (!string.IsNullOrEmpty(filterName))
          {
            filterName += "、";
          }
          filterName += CurrentSelectedType.Name;
        }
        return filterName;
      }
    }

    public bool ReachLessonListEnd
    {
      get => _reachLessonListEnd;
      set => Set(() => ReachLessonListEnd, ref _reachLessonListEnd, value);
    }

    public bool NoLessonUnderCurrentFilter
    {
      get => _noLessonUnderCurrentFilter;
      set => Set(() => NoLessonUnderCurrentFilter, ref _noLessonUnderCurrentFilter, value);
    }

    public bool NoLessonUnderAllFilter
    {
      get => _noLessonUnderAllFilter;
      set => Set(() => NoLessonUnderAllFilter, ref _noLessonUnderAllFilter, value);
    }

    public bool IsNetworkError
    {
      get => _isNetworkError;
      set => Set(() => IsNetworkError, ref _isNetworkError, value);
    }

    public Visibility LessonListErrorAreaVisibility
    {
      get => _lessonListErrorAreaVisibility;
      set => Set(() => LessonListErrorAreaVisibility, ref _lessonListErrorAreaVisibility, value);
    }

    public Visibility LessonListViewVisibility
    {
      get => _lessonListViewVisibility;
      set => Set(() => LessonListViewVisibility, ref _lessonListViewVisibility, value);
    }

    public Thickness FinishedLessonLabelMargin
    {
      get => _finishedLessonLabelMargin;
      set => Set(() => FinishedLessonLabelMargin, ref _finishedLessonLabelMargin, value);
    }

    /// <summary>
    /// A new command is built on each get. It does nothing unless BackDoorConfig.Exists is true.
    /// </summary>
    public RelayCommand RefreshCommand => new RelayCommand(() =>
    {
      if (!BackDoorConfig.Exists)
      {
        return;
      }
      RefreshLessonList(true);
    });

    /// <summary>
    /// Marked obsolete with error set to true, so any compiled call to this constructor fails. It
    /// fills the filters and lists with fixed sample data and does no request.
    /// </summary>
    [Obsolete("Design Only", true)]
    public LessonListViewModel()
    {
      LessonListViewVisibility = Visibility.Visible;
      SubjectFilterEntry = new ProductFilterEntriesVo
      {
        FilterName = "科目",
        Options = new List<OptionVo>()
        {
          new OptionVo
          {
            Name = "全部"
          },
          new OptionVo
          {
            Name = "语文"
          },
          new OptionVo
          {
            Name = "数学"
          },
          new OptionVo
          {
            Name = "英语"
          },
          new OptionVo
          {
            Name = "物理"
          },
          new OptionVo
          {
            Name = "化学"
          },
          new OptionVo
          {
              Name = "生物"
          },
          new OptionVo
          {
            Name = "历史"
          },
          new OptionVo
          {
            Name = "地理"
          },
          new OptionVo
          {
            Name = "政治"
          },
          new OptionVo
          {
              Name = "思想品德"
          },
          new OptionVo
          {
            Name = "文综"
          },
          new OptionVo
          {
            Name = "理综"
          },
          new OptionVo
          {
            Name = "交流技巧"
          },
          new OptionVo
          {
            Name = "化妆"
          },
          new OptionVo
          {
            Name = "穿衣"
          },
          new OptionVo
          {
            Name = "编程"
          }
        }
      };

      TypeFilterEntry = new ProductFilterEntriesVo
      {
        FilterName = "类型",
        Options = new List<OptionVo>()
        {
          new OptionVo
          {
            Name = "系统班课"
          },
          new OptionVo
          {
            Name = "专题班课"
          },
          new OptionVo
          {
            Name = "1 对 1"
          }
        }
      };

      PendingLesson.Add(new BaseProductListItemVo
      {
        Title = "未进行课程1",
        SubTitle = "副标题",
        Subject = new SubjectVo
        {
          Name = "数学"
        },
        StartTime = TimeManager.Now - TimeSpan.FromDays(15),
        EndTime = TimeManager.Now + TimeSpan.FromDays(15),
        Teachers = new List<TeacherVo>
        {
          new TeacherVo
          {
            Nickname = "刘老师"
          },
          new TeacherVo
          {
            Nickname = "杨老师"
          }
        },
        ComingAgenda = new ComingAgendaVo
        {
          StartTime = TimeManager.Now,
          EndTime = TimeManager.Now + TimeSpan.FromMinutes(45),
          Teacher = new TeacherVo
          {
            Nickname = "杨老师"
          }
        }
      });
      PendingLesson.Add(new BaseProductListItemVo
      {
        Title = "未进行课程2",
        SubTitle = "副标题",
        Subject = new SubjectVo
        {
          Name = "语文"
        },
        StartTime = TimeManager.Now - TimeSpan.FromDays(15),
        EndTime = TimeManager.Now + TimeSpan.FromDays(15),
        Teachers = new List<TeacherVo>
        {
          new TeacherVo
          {
            Nickname = "刘老师"
          },
          new TeacherVo
          {
            Nickname = "杨老师"
          }
        },
        ComingAgenda = new ComingAgendaVo
        {
          StartTime = TimeManager.Now,
          EndTime = TimeManager.Now + TimeSpan.FromMinutes(45),
          Teacher = new TeacherVo
          {
            Nickname = "杨老师"
          }
        }
      });
      FinishedLesson.Add(new BaseProductListItemVo
      {
        Title = "已完成课程",
        SubTitle = "副标题",
        Subject = new SubjectVo
        {
          Name = "英语"
        },
        StartTime = TimeManager.Now - TimeSpan.FromDays(15),
        EndTime = TimeManager.Now + TimeSpan.FromDays(15)
      });
    }

    /// <summary>
    /// filterEntries must hold at least two entries: index 0 is the subject filter and index 1 is
    /// the type filter. No option is selected here, so nothing loads until both selections are set.
    /// </summary>
    public LessonListViewModel(List<ProductFilterEntriesVo> filterEntries, ILoadingService loadingService, IToastService toastService, IScrollViewerService scrollViewerService)
    {
      _loadingService = loadingService;

      _toastService = toastService;

      _scrollViewerService = scrollViewerService;

      SubjectFilterEntry = filterEntries[0];

      TypeFilterEntry = filterEntries[1];
    }

    /// <summary>
    /// Clears the shown lists, the cache and the end and empty flags. It does not reset the cursor,
    /// because RequestLesson does that for any request that is not a next page.
    /// </summary>
    public void ResetLessonList()
    {
      PendingLesson.Clear();
      FinishedLesson.Clear();
      _cacheList.Clear();
      ReachLessonListEnd = false;
      NoLessonUnderAllFilter = false;
      NoLessonUnderCurrentFilter = false;
      RaisePropertyChanged("PendingLesson");
      RaisePropertyChanged("FinishedLesson");
    }

    public void RequestNextPageIfPossible()
    {
      if (ReachLessonListEnd)
      {
        return;
      }
      RequestLessonListIfNeeded(true, false);
    }

    public void RefreshLessonList(bool scrollToTop)
    {
      RequestLessonListIfNeeded(false, scrollToTop);
    }

    /// <summary>
    /// A filter change or refresh that arrives while a request is in flight is dropped and not
    /// queued.
    /// </summary>
    private void RequestLessonListIfNeeded(bool nextPage, bool scrollToTop)
    {
      if (SubjectFilterEntry == null || TypeFilterEntry == null || _isRequesting)
      {
        return;
      }
      if (CurrentSelectedType == null || CurrentSelectedSubject == null)
      {
        return;
      }
      RequestLesson(nextPage, scrollToTop);
    }

    /// <summary>
    /// Clears the empty-state flags before the request, so a stale "no lesson" state is not shown
    /// while loading.
    /// </summary>
    private void RequestLesson(bool nextPage, bool scrollToTop = false)
    {
      NoLessonUnderAllFilter = false;
      NoLessonUnderCurrentFilter = false;
      var count = CurrentPageSize;
      if (!nextPage)
      {
        // A request that is not a next page always starts from the first page.
        _preCursor = "0";
      }
      _loadingService.ShowLoading();
      var api2 = new GetProductsApi(_preCursor, CurrentSelectedSubject.Value, CurrentSelectedType.Value, count)
      {
        CompleteHandler = delegate (CursorRangeVo m)
        {
          OnGetProductsComplete(m, nextPage, scrollToTop);
        },
        ErrorHandler = delegate
        {
          OnGetProductsError(nextPage);
        }
      };
      var api = api2;
      // Registers the request with the base class cleanup list before starting it.
      AddToCleanupList(api);
      api.StartRequest();
      _isRequesting = true;
    }

    /// <summary>
    /// For a next page, the new lists are seeded with the shown items, then the cached leftovers,
    /// so the fetched page is appended after them in order. For a refresh with scrollToTop, the
    /// shown lists and the cache are cleared and the view scrolls up. A refresh without scrollToTop
    /// touches nothing, and the later ReplaceAll swaps the items.
    /// </summary>
    private void PretreatCacheData(List<BaseProductListItemVo> pendingLesson, List<BaseProductListItemVo> finishedLesson, bool nextPage, bool scrollToTop)
    {
      if (nextPage)
      {
        pendingLesson.AddRange(PendingLesson);
        finishedLesson.AddRange(FinishedLesson);
        pendingLesson.AddRange(_cacheList.Where(i => !i.Finished));
        finishedLesson.AddRange(_cacheList.Where(i => i.Finished));
        _cacheList.Clear();
        return;
      }
      if (!scrollToTop)
      {
        return;
      }
      PendingLesson.Clear();
      FinishedLesson.Clear();
      _cacheList.Clear();
      _scrollViewerService.ScrollToTop();
    }

    private void OnGetProductsComplete(CursorRangeVo cursor, bool nextPage, bool scrollToTop)
    {
      // Loading is hidden on the calling thread. The rest of the work runs on the UI thread,
      // because it changes bound collections.
      _loadingService.HideLoading();
      UIHelper.RunInUIThread(delegate
      {
        _isRequesting = false;
        IsNetworkError = false;
        var pendingLesson = new List<BaseProductListItemVo>();
        var finishedLesson = new List<BaseProductListItemVo>();
        PretreatCacheData(pendingLesson, finishedLesson, nextPage, scrollToTop);
        // The cursor advances only on success. After a failure, the next request asks for the same
        // page again.
        _preCursor = cursor.EndCursor;
        // Both visibilities depend only on this response's item count, not on the merged list.
        LessonListErrorAreaVisibility = (cursor.List.Count > 0) ? Visibility.Collapsed : Visibility.Visible;
        LessonListViewVisibility = ((cursor.List.Count > 0) ? Visibility.Visible : Visibility.Collapsed);
        // An empty response counts as "no lesson at all" only when both selections are "all".
        // Otherwise it counts as "no lesson under this filter".
        NoLessonUnderAllFilter = cursor.List.Count <= 0 && CurrentSelectedSubject.IsAllFilter && CurrentSelectedType.IsAllFilter;
        NoLessonUnderCurrentFilter = (cursor.List.Count <= 0 && (!CurrentSelectedSubject.IsAllFilter || !CurrentSelectedType.IsAllFilter));
        if (cursor.List.Count > 0)
        {
          finishedLesson.AddRange(cursor.List.Where(i => i.Finished).Select(PreProcessForSaleType));
          pendingLesson.AddRange(cursor.List.Where(i => !i.Finished).Select(PreProcessForSaleType));
        }
        // The end is reached when the server returns cursor "0" and there is something to show.
        // This is set before AlignLessonList, which reads it to skip trimming on the last page.
        ReachLessonListEnd = ((finishedLesson.Count > 0 || pendingLesson.Count > 0) && cursor.EndCursor == "0");
        AlignLessonList(pendingLesson, finishedLesson);
        // The finished label keeps its 28 top margin only when pending items are shown above it.
        FinishedLessonLabelMargin = PendingLesson.Any() ? new Thickness(20, 28, 15, 0) : new Thickness(20, 0, 15, 0);
      });
    }

    /// <summary>
    /// Changes the item in place and returns it. Items of sale type HAS_MENTOR keep all their
    /// teachers. Every other item keeps at most two: the first non-mentor teacher, then the first
    /// mentor teacher, each only if present.
    /// </summary>
    private BaseProductListItemVo PreProcessForSaleType(BaseProductListItemVo src)
    {
      if (src.LessonSaleType == LessonSaleType.HAS_MENTOR)
      {
        return src;
      }
      List<TeacherVo> list = new List<TeacherVo>();
      var teacher1 = src.Teachers.ToList().FirstOrDefault(t => !t.MentorTeacher);
      var teacher2 = src.Teachers.ToList().FirstOrDefault(t => t.MentorTeacher);
      if (teacher1 != null)
      {
        list.Add(teacher1);
      }
      if (teacher2 != null)
      {
        list.Add(teacher2);
      }
      src.Teachers = list;
      return src;
    }

    /// <summary>
    /// A failed first page or refresh replaces the list with the network-error area. A failed next
    /// page keeps the loaded items and only shows a toast.
    /// </summary>
    private void OnGetProductsError(bool nextPage)
    {
      _isRequesting = false;
      _loadingService.HideLoading();
      if (!nextPage)
      {
        LessonListErrorAreaVisibility = Visibility.Visible;
        LessonListViewVisibility = Visibility.Collapsed;
        IsNetworkError = true;
      }
      else
      {
        _toastService.ShowToast("课程获取失败", true);
      }
    }
  }
}
