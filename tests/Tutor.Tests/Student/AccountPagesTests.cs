/*
 * Drives the student home page's view models against a local HTTP server installed as the system
 * proxy. It covers the lesson list and search, each paged by the cursor from the previous answer,
 * as well as the feedback form and the update check on the about tab. The test thread plays the UI
 * thread through the nested UIThread wrapper: request continuations and UI work run only inside
 * RunUntil, which pumps them until a condition holds. Services stands in for the loading, toast
 * and scroll services. Its HideLoading count marks each finished request, and its toast list
 * records messages. The server records each request, and the tests read these back to check paths
 * and queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Update;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.View;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>The home page: lesson list, search, feedback and the update check, against the local server as the system proxy.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class AccountPagesTests
    {
        /// <summary>
        /// Builds a product page answer: the cursor to send for the next page, and the given items
        /// as the list.
        /// </summary>
        private static string Products(string endCursor, params string[] items) =>
            "{\"endCursor\":\"" + endCursor + "\",\"list\":[" + string.Join(",", items) + "]}";

        private static string Product(int id, bool finished = false) =>
            "{\"id\":" + id + ",\"finished\":" + (finished ? "true" : "false") + ",\"teachers\":[]}";

        /// <summary>
        /// Builds two filter groups: subjects, with an empty value for all plus math and art, then
        /// types with only the all option.
        /// </summary>
        private static List<ProductFilterEntriesVo> Filters() => new List<ProductFilterEntriesVo>
        {
            new ProductFilterEntriesVo { Options = new List<OptionVo> { new OptionVo { Name = "全部", Value = "" }, new OptionVo { Name = "数学", Value = "math" }, new OptionVo { Name = "美术", Value = "art" } } },
            new ProductFilterEntriesVo { Options = new List<OptionVo> { new OptionVo { Name = "全部", Value = "" } } }
        };

        [Fact]
        public void The_lesson_list_loads_two_pages_by_cursor_and_tells_an_empty_filter_apart()
        {
            // The answer depends on the query. The art subject gets an empty list, and cursor c2
            // gets the last page with finished lesson 5. Anything else gets the first page, whose
            // cursor is c2.
            using (var server = new LocalHttpServer(request => LocalHttpServer.Response.Text(
                request.Url.Query.Contains("subject=art") ? Products("0")
                : request.Url.Query.Contains("startCursor=c2") ? Products("0", Product(5, true))
                : Products("c2", Product(1), Product(2), Product(3), Product(4, true)))))
            using (ApiLayerTests.AsSystemProxy(server))
            using (var ui = new UIThread())
            {
                // As HomePage does once the filters have come: the subject, then the type.
                var services = new Services();
                var filters = Filters();
                var lessons = new LessonListViewModel(filters, services, services, services);
                lessons.CurrentSelectedSubject = filters[0].Options[1];
                lessons.CurrentSelectedType = filters[1].Options[0];
                // Setting both selections starts the first request, and the first HideLoading call
                // marks its end.
                ui.RunUntil(() => services.Hidden == 1);

                // A row of three pending lessons shows; the finished one waits for its row.
                Assert.Equal(new[] { 1, 2, 3 }, lessons.PendingLesson.Select(l => l.Id).ToArray());
                Assert.Empty(lessons.FinishedLesson);
                Assert.False(lessons.ReachLessonListEnd);

                // This sends the first page's cursor c2, and the answer's cursor 0 marks the end
                // of the list.
                lessons.RequestNextPageIfPossible();
                ui.RunUntil(() => services.Hidden == 2);
                Assert.Equal(new[] { 1, 2, 3 }, lessons.PendingLesson.Select(l => l.Id).ToArray());
                Assert.Equal(new[] { 4, 5 }, lessons.FinishedLesson.Select(l => l.Id).ToArray());
                Assert.True(lessons.ReachLessonListEnd);
                // With the end reached, this call must send nothing. The request count below stays
                // at 3: two pages plus the art filter.
                lessons.RequestNextPageIfPossible();

                var empty = new LessonListViewModel(filters, services, services, services);
                empty.CurrentSelectedSubject = filters[0].Options[2];
                empty.CurrentSelectedType = filters[1].Options[0];
                ui.RunUntil(() => services.Hidden == 3);
                // An empty answer under one subject counts as no lesson under the current filter,
                // not under every filter.
                Assert.True(empty.NoLessonUnderCurrentFilter);
                Assert.False(empty.NoLessonUnderAllFilter);
                Assert.Equal("Visible", Shown(empty, "LessonListErrorAreaVisibility"));

                var urls = server.Requests.Select(r => r.Url).ToList();
                Assert.Equal(3, urls.Count);
                Assert.EndsWith("/tutor-student-episode/win/products/current", urls[0].AbsolutePath);
                // The first page is asked for with cursor 0.
                Assert.Contains("startCursor=0&", urls[0].Query);
                Assert.Contains("subject=math", urls[0].Query);
                Assert.Contains("startCursor=c2", urls[1].Query);
            }
        }

        [Fact]
        public void Search_loads_two_pages_by_cursor_and_shows_the_no_result_hint_for_an_empty_answer()
        {
            // A query of none gets an empty list, and cursor s2 gets the last page with product 8.
            // Any other query gets product 7 with cursor s2.
            using (var server = new LocalHttpServer(request => LocalHttpServer.Response.Text(
                request.Url.Query.Contains("query=none") ? Products("0")
                : request.Url.Query.Contains("startCursor=s2") ? Products("0", Product(8))
                : Products("s2", Product(7)))))
            using (ApiLayerTests.AsSystemProxy(server))
            using (var ui = new UIThread())
            {
                var services = new Services();
                var search = new SearchProductsPageViewModel(services, services);
                var completed = 0;
                search.SearchCompleted += _ => completed++;

                // The true flag starts a new search. False then asks for the next page with the
                // previous answer's cursor, so together the two pages give products 7 and 8.
                search.StartSearch(" frac ", true);
                ui.RunUntil(() => completed == 1);
                search.StartSearch("frac", false);
                ui.RunUntil(() => completed == 2);
                Assert.Equal(new[] { 7, 8 }, search.Products.Select(p => p.Id).ToArray());
                Assert.True(search.ReachProductListEnd);
                Assert.Equal("Collapsed", Shown(search, "NoContentHintVisibility"));

                // A new search replaces the earlier results, so the list is empty and the hint
                // shows.
                search.StartSearch("none", true);
                ui.RunUntil(() => completed == 3);
                Assert.Empty(search.Products);
                Assert.Equal("Visible", Shown(search, "NoContentHintVisibility"));

                var urls = server.Requests.Select(r => r.Url).ToList();
                Assert.EndsWith("/products/current/search", urls[0].AbsolutePath);
                // Matching query=frac shows that the surrounding spaces were trimmed before
                // sending.
                Assert.Contains("query=frac", urls[0].Query);
                Assert.Contains("startCursor=s2", urls[1].Query);
            }
        }

        [Fact]
        public void Feedback_is_refused_while_empty_and_posted_with_its_contact_then_cleared()
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            using (var ui = new UIThread())
            {
                var services = new Services();
                var settings = SettingsAsTheControlCreatesIt(services);
                try
                {
                    // Empty content is refused locally: one toast appears and no request is sent.
                    settings.SubmitFeedbackCommand.Execute(null);
                    Assert.Equal("请填写要反馈的内容", services.Toasts.Single());
                    Assert.Empty(server.Requests);

                    settings.FeedbackContent = "画面卡顿";
                    settings.FeedbackContact = "13800000000";
                    settings.SubmitFeedbackCommand.Execute(null);
                    ui.RunUntil(() => services.Toasts.Count == 2);

                    Assert.Equal("提交成功", services.Toasts[1]);
                    Assert.Equal(string.Empty, settings.FeedbackContent);
                    Assert.Equal(string.Empty, settings.FeedbackContact);
                    var request = server.Requests.Single();
                    Assert.Equal("POST", request.Method);
                    Assert.EndsWith("/feedback", request.Url.AbsolutePath);
                    // The feedback goes as a POST, with content and contact in the query string
                    // and the content URL-escaped.
                    Assert.Contains("content=" + Uri.EscapeDataString("画面卡顿"), request.Url.Query);
                    Assert.Contains("contact=13800000000", request.Url.Query);
                }
                finally
                {
                    // Unregisters SettingsViewModel from SimpleIoc in every outcome, because each
                    // test creates the settings through ViewModelLocator again.
                    SimpleIoc.Default.Unregister<SettingsViewModel>();
                }
            }
        }

        [Fact]
        public void The_about_tab_still_checks_for_updates_after_the_settings_tab_was_left_and_keeps_the_download_url()
        {
            var body = "{\"currentVersion\":\"" + new Version(new Version(VersionHelper.GetExecutionVersion()).Major + 1, 0, 0, 0)
                + "\",\"minVersion\":\"0.0.0.1\",\"url\":\"http://dl.example/setup.exe\"}";
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(body)))
            using (ApiLayerTests.AsSystemProxy(server))
            using (var ui = new UIThread())
            {
                var settings = SettingsAsTheControlCreatesIt(new Services());
                try
                {
                    // Leaving the tab unloads the control, which cleans its view model up.
                    settings.Cleanup();
                    // If Cleanup has dropped the agent, the null-conditional skips the start, and
                    // RunUntil then fails at its 20-second limit.
                    settings.UpdateCheckAgent?.StartAgent();
                    ui.RunUntil(() => settings.Settings.UpdateAvailable);

                    Assert.False(settings.Settings.ForceUpdate);
                    Assert.Equal("http://dl.example/setup.exe", UpdateInfoHelper.DownloadUrl);
                }
                finally
                {
                    // DownloadUrl is static, so it is cleared here to keep it from reaching later
                    // tests.
                    UpdateInfoHelper.DownloadUrl = null;
                    SimpleIoc.Default.Unregister<SettingsViewModel>();
                }
            }
        }

        /// <summary>A Visibility property by name, as the test project compiles without WPF.</summary>
        private static string Shown(object model, string property) => model.GetType().GetProperty(property).GetValue(model).ToString();

        /// <summary>MainWindow registers the settings before the home page's control creates its view model.</summary>
        private static SettingsControlViewModel SettingsAsTheControlCreatesIt(Services services)
        {
            ViewModelLocator.CreateSettingsViewModel();
            return new SettingsControlViewModel(services, services);
        }

        private sealed class Services : ILoadingService, IToastService, IScrollViewerService
        {
            /// <summary>
            /// Counts HideLoading calls. Each finished request adds one, so the tests wait for 1, 2
            /// and then 3.
            /// </summary>
            public int Hidden;
            public readonly List<string> Toasts = new List<string>();
            public void ShowLoading() { }
            public void HideLoading() { Hidden++; }
            public void ShowToast(string content, bool autoHide = true) { Toasts.Add(content); }
            public void HideToast() { }
            public void ScrollToTop() { }
            public void ScrollToBottom() { }
        }

        /// <summary>
        /// The page's UI thread, played by the test thread: the requests' awaits come back to it and
        /// the view models' UI work runs on it, as in the program.
        /// </summary>
        private sealed class UIThread : IDisposable
        {
            /// <summary>
            /// The field initializer runs before the constructor body installs the new context, so
            /// this holds the previous context, which Dispose restores.
            /// </summary>
            private readonly SynchronizationContext _previous = SynchronizationContext.Current;
            private readonly LessonHomeTests.UIThread _thread = new LessonHomeTests.UIThread();

            public UIThread()
            {
                SynchronizationContext.SetSynchronizationContext(_thread);
                // DispatcherHelper is initialized on the test thread after the context is
                // installed, and Dispose resets it before restoring the old context.
                DispatcherHelper.Initialize();
            }

            public void RunUntil(Func<bool> done) => _thread.RunUntil(done);

            public void Dispose()
            {
                DispatcherHelper.Reset();
                SynchronizationContext.SetSynchronizationContext(_previous);
            }
        }

        [Fact]
        public void Finished_lessons_held_back_by_a_wider_row_show_once_after_the_next_page()
        {
            using (var server = new LocalHttpServer(request => LocalHttpServer.Response.Text(
                request.Url.Query.Contains("startCursor=c2") ? Products("0")
                : Products("c2", Product(1, true), Product(2, true), Product(3, true)))))
            using (ApiLayerTests.AsSystemProxy(server))
            using (var ui = new UIThread())
            {
                var services = new Services();
                var filters = Filters();
                var lessons = new LessonListViewModel(filters, services, services, services);
                lessons.CurrentSelectedSubject = filters[0].Options[1];
                lessons.CurrentSelectedType = filters[1].Options[0];
                ui.RunUntil(() => services.Hidden == 1);
                // Before the width changes, all three finished lessons show after the first page.
                Assert.Equal(new[] { 1, 2, 3 }, lessons.FinishedLesson.Select(l => l.Id).ToArray());

                // Three no longer fill a row of four, so they wait for the next page.
                lessons.ColumnsCount = 4;
                // The next page is empty and ends the list. The three held lessons must then show
                // exactly once, not doubled.
                lessons.RequestNextPageIfPossible();
                ui.RunUntil(() => services.Hidden == 2);
                Assert.Equal(new[] { 1, 2, 3 }, lessons.FinishedLesson.Select(l => l.Id).ToArray());
            }
        }
    }
}
