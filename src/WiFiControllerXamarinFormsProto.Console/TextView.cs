// The head's screen: prints the page on top as text, numbering every element that takes input, and carries out typed commands.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.StoreReview;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.ConsoleHead
{
    public class TextView
    {
        public const string Help = "commands: tap N, type N text, toggle N, pick N i, tab N, back, wait, quit; answer a question with its button text or number";

        /// <summary>Continuations of awaits in the app's UI code run on the head's loop, as on a phone's UI thread.</summary>
        sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        sealed class Question
        {
            public AlertRequest Request;
            public TaskCompletionSource<string> Answer;
        }

        readonly TextWriter output;
        readonly SynchronizationContext context = new LoopContext();
        readonly List<Question> questions = new List<Question>();
        readonly List<object> inputs = new List<object>();
        readonly Dictionary<string, int> reported = new Dictionary<string, int>();
        StringBuilder text;
        string shown;

        public TextView(TextWriter output)
        {
            this.output = output;
        }

        public Application App { get; private set; }

        /// <summary>Creates the app on this thread (the main thread) and starts it, as a platform head does.</summary>
        public void Start(Func<Application> createApp)
        {
            Application.AlertHandler = Ask;
            OnLoop(() =>
            {
                MainThread.Pump(TimeSpan.Zero);
                App = createApp();
                App.SendStart();
            });
        }

        Task<string> Ask(AlertRequest request)
        {
            var question = new Question { Request = request, Answer = new TaskCompletionSource<string>() };
            lock (questions)
            {
                questions.Add(question);
            }
            return question.Answer.Task;
        }

        void OnLoop(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Runs the work posted to the main thread until none has come for <paramref name="quiet"/>.</summary>
        public void Pump(TimeSpan quiet)
        {
            var watch = Stopwatch.StartNew();
            OnLoop(() =>
            {
                // a repeating timer or a blinking button keeps posting: give up after a second
                while (watch.Elapsed < TimeSpan.FromSeconds(1))
                {
                    try
                    {
                        if (MainThread.Pump(quiet) == 0)
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        output.WriteLine("! " + ex.Message);
                    }
                }
            });
        }

        /// <summary>Pumps until the page text contains <paramref name="expected"/> or the time is up; true when it does.</summary>
        public bool WaitFor(string expected, TimeSpan timeout) => WaitFor(() => Render().Contains(expected), timeout);

        /// <summary>Pumps until <paramref name="done"/> or the time is up; true when done.</summary>
        public bool WaitFor(Func<bool> done, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed > timeout)
                {
                    return false;
                }
                Pump(TimeSpan.FromMilliseconds(100));
            }
            return true;
        }

        /// <summary>Prints the screen when it differs from what was printed last (or always), and what the app sent out meanwhile.</summary>
        public void Refresh(bool always)
        {
            ReportOutside();
            var screen = Render();
            if (always || screen != shown)
            {
                shown = screen;
                output.Write(screen);
            }
        }

        void ReportOutside()
        {
            Report("email", Email.Messages, m => $"to {string.Join(", ", m.To ?? new List<string>())}: {m.Subject}\n{m.Body}");
            Report("share", Share.Requests, r => $"{r.Title} {r.Subject} {r.Text} {r.Uri}".Trim());
            Report("browser", Browser.Opened, u => u.ToString());
            Report("launcher", Launcher.Opened, u => u.ToString());
            Report("store", CrossStoreReview.Calls, c => c);
            Report("settings", AppInfo.SettingsUIShown, p => p);
        }

        void Report<T>(string kind, List<T> items, Func<T, string> describe)
        {
            lock (items)
            {
                reported.TryGetValue(kind, out int done);
                for (int i = done; i < items.Count; i++)
                {
                    output.WriteLine($"[{kind}] {describe(items[i])}");
                }
                reported[kind] = items.Count;
            }
        }

        /// <summary>The current screen as text; numbers the elements that take input.</summary>
        public string Render()
        {
            inputs.Clear();
            text = new StringBuilder();
            var chain = new List<Page>();
            for (var page = App?.TopPage; page != null; page = Shown(page))
            {
                chain.Add(page);
            }
            var visible = chain.LastOrDefault();
            text.AppendLine("==== " + (visible?.Title ?? visible?.GetType().Name ?? "(no page)"));
            var tabbed = chain.OfType<TabbedPage>().FirstOrDefault();
            if (tabbed != null)
            {
                text.AppendLine("tabs: " + string.Join("  ", tabbed.Children.Select((c, i) =>
                    $"{i + 1}) {(c == tabbed.CurrentPage ? "*" : "")}{Title(c)}")));
            }
            int top = text.Length;
            if (visible != null)
            {
                Walk(visible, 0);
            }
            // toolbar items are numbered after the content, so items that come and go there move no number on the page
            text.Insert(top, string.Concat(chain.SelectMany(page => page.ToolbarItems).Select(item =>
                Number(item) + "toolbar: " + (item.Text ?? Image(item.IconImageSource)) + Environment.NewLine)));
            foreach (var popup in BasePopup.OpenPopups)
            {
                text.AppendLine("---- popup (back closes it)");
                Walk(popup, 1);
            }
            List<Question> open;
            lock (questions)
            {
                open = questions.ToList();
            }
            if (open.Count > 0)
            {
                var request = open[0].Request;
                text.AppendLine($"---- {request.Kind}: {request.Title}");
                if (!string.IsNullOrEmpty(request.Message))
                {
                    text.AppendLine(request.Message);
                }
                text.AppendLine("answer: " + string.Join("  ", request.Choices.Select((c, i) => $"{i + 1}) {c}"))
                    + (request.Kind == AlertKind.Prompt ? "  (or type the text)" : ""));
            }
            return text.ToString();
        }

        static Page Shown(Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                return navigationPage.CurrentPage;
            }
            if (page is TabbedPage tabbedPage)
            {
                return tabbedPage.CurrentPage;
            }
            if (page is CarouselPage carouselPage)
            {
                return carouselPage.CurrentPage;
            }
            return null;
        }

        static string Title(Page page) => page.Title ?? Shown(page)?.Title ?? page.GetType().Name;

        static string Image(ImageSource source) => (source as FileImageSource)?.File ?? source?.GetType().Name ?? "image";

        static string ColourName(Color colour, ResourceDictionary resources)
        {
            return resources.Where(r => r.Value is Color c && c == colour).Select(r => r.Key).FirstOrDefault()
                ?? resources.MergedDictionaries.Select(m => ColourName(colour, m)).FirstOrDefault(name => name != null);
        }

        static IEnumerable<Element> Ancestors(Element element)
        {
            for (; element != null; element = element.Parent)
            {
                yield return element;
            }
        }

        /// <summary>A disabled view, or one inside a disabled parent, takes no touch or keys, as on a phone.</summary>
        static bool IsDisabled(object target)
        {
            var element = target is KeyValuePair<Label, Span> link ? link.Key : target is KeyValuePair<SelectableItemsView, View> item ? item.Value : target as Element;
            return Ancestors(element).Any(e => e is VisualElement v && !v.IsEnabled || e is Cell c && !c.IsEnabled || e is MenuItem m && !m.IsEnabled);
        }

        string Number(object element)
        {
            inputs.Add(element);
            return $"[{inputs.Count}] ";
        }

        void Line(int depth, string line)
        {
            text.Append(' ', depth * 2).AppendLine(line);
        }

        void Walk(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            string disabled = IsDisabled(element) ? " (disabled)" : "";
            bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            string tap = tappable ? Number(element) : "";
            switch (element)
            {
                case Label label:
                    var spans = label.FormattedText?.Spans.ToList() ?? new List<Span>();
                    if (spans.Any(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    {
                        Line(depth, tap + string.Concat(spans.Select(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                            ? Number(new KeyValuePair<Label, Span>(label, s)) + s.Text : s.Text)));
                    }
                    else if (!string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()) || tappable)
                    {
                        Line(depth, tap + (label.Text ?? label.FormattedText?.ToString()));
                    }
                    return;
                case Button button:
                    Line(depth, Number(button) + "(" + (button.Text ?? Image(button.ImageSource)) + ")" + disabled);
                    return;
                case Entry entry:
                    Line(depth, Number(entry) + "entry: " + (entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : $"\"{entry.Text}\"")
                        + (string.IsNullOrEmpty(entry.Placeholder) ? "" : $" ({entry.Placeholder})") + disabled);
                    return;
                case SearchBar searchBar:
                    Line(depth, Number(searchBar) + $"search: \"{searchBar.Text}\"" + (string.IsNullOrEmpty(searchBar.Placeholder) ? "" : $" ({searchBar.Placeholder})"));
                    return;
                case Switch toggle:
                    Line(depth, Number(toggle) + "switch: " + (toggle.IsToggled ? "on" : "off") + disabled);
                    return;
                case CheckBox checkBox:
                    Line(depth, Number(checkBox) + "checkbox: " + (checkBox.IsChecked ? "[x]" : "[ ]") + disabled);
                    return;
                case Picker picker:
                    Line(depth, Number(picker) + "picker" + (string.IsNullOrEmpty(picker.Title) ? "" : " " + picker.Title) + ": "
                        + string.Join("  ", picker.Items.Select((item, i) => $"{i + 1}) {(i == picker.SelectedIndex ? "*" : "")}{item}")) + disabled);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Line(depth, "(working...)");
                    }
                    return;
                case Image image:
                    // a list item's images (a tick, a picture) are part of what it shows
                    if (tappable || image.Source?.IsEmpty == false && Ancestors(image).Any(e => e is Cell || e is ItemsView))
                    {
                        // the app shows a state by tinting the image with one of its theme colours
                        var tint = image.Effects.OfType<Core.Effects.TintImageEffect>().FirstOrDefault();
                        Line(depth, tap + "image: " + Image(image.Source) + (tint == null ? "" : $" ({ColourName(tint.TintColor, App.Resources)})"));
                    }
                    return;
                case TextCell textCell:
                    Line(depth, Number(textCell) + textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " - " + textCell.Detail));
                    ContextActions(textCell, depth + 1);
                    return;
                case Cell cell:
                    Line(depth, Number(cell) + "item:");
                    ContextActions(cell, depth + 1);
                    depth++;
                    break;
                case SelectableItemsView items:
                    foreach (var itemView in items.TemplatedItems)
                    {
                        if (items.SelectionMode != SelectionMode.None)
                        {
                            Line(depth, Number(new KeyValuePair<SelectableItemsView, View>(items, itemView)) + "item:" + (itemView.BindingContext == items.SelectedItem ? " (selected)" : ""));
                        }
                        Walk(itemView, depth + 1);
                    }
                    return;
                default:
                    if (tappable)
                    {
                        Line(depth, tap + "(tappable)");
                        depth++;
                    }
                    break;
            }
            foreach (var child in element.LogicalChildren.ToList())
            {
                Walk(child, depth);
            }
        }

        void ContextActions(Cell cell, int depth)
        {
            foreach (var action in cell.ContextActions)
            {
                Line(depth, Number(action) + "action: " + action.Text);
            }
        }

        /// <summary>Carries out one typed command, then runs the work it started until quiet; false for quit.</summary>
        public bool Execute(string command)
        {
            command = (command ?? "").Trim();
            if (command == "quit")
            {
                return false;
            }
            Render();
            Question question;
            lock (questions)
            {
                question = questions.FirstOrDefault();
            }
            try
            {
                OnLoop(() =>
                {
                    if (command.Length == 0 || command == "wait")
                    {
                    }
                    else if (question != null)
                    {
                        AnswerQuestion(question, command);
                    }
                    else
                    {
                        Command(command);
                    }
                });
            }
            catch (Exception ex)
            {
                output.WriteLine("! " + ex.Message);
            }
            Pump(TimeSpan.FromMilliseconds(300));
            return true;
        }

        void AnswerQuestion(Question question, string answer)
        {
            var choices = question.Request.Choices;
            string chosen;
            if (int.TryParse(answer, out int number) && number >= 1 && number <= choices.Count)
            {
                chosen = choices[number - 1];
            }
            else if (choices.FirstOrDefault(c => string.Equals(c, answer, StringComparison.OrdinalIgnoreCase)) is string named)
            {
                chosen = named;
            }
            else if (answer == "yes" && question.Request.Kind != AlertKind.Prompt && question.Request.Accept != null)
            {
                chosen = question.Request.Accept;
            }
            else if (answer == "no" && question.Request.Kind != AlertKind.Prompt && question.Request.Cancel != null)
            {
                chosen = question.Request.Cancel;
            }
            else if (question.Request.Kind == AlertKind.Prompt)
            {
                chosen = answer;
            }
            else
            {
                output.WriteLine("! answer with one of: " + string.Join(", ", choices));
                return;
            }
            // a prompt's Cancel gives null, as on a phone
            if (question.Request.Kind == AlertKind.Prompt && chosen == question.Request.Cancel)
            {
                chosen = null;
            }
            else if (question.Request.Kind == AlertKind.Prompt && chosen == question.Request.Accept)
            {
                chosen = question.Request.InitialValue;
            }
            lock (questions)
            {
                questions.Remove(question);
            }
            question.Answer.SetResult(chosen);
        }

        void Command(string command)
        {
            var words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int.TryParse(words.Length > 1 ? words[1] : "", out int n);
            object target = n >= 1 && n <= inputs.Count ? inputs[n - 1] : null;
            if (words[0] != "tab" && IsDisabled(target))
            {
                throw new InvalidOperationException($"{n} is disabled");
            }
            switch (words[0])
            {
                case "tap":
                    Tap(target);
                    break;
                case "type":
                    var text = words.Length > 2 ? words[2] : "";
                    if (target is Entry entry)
                    {
                        entry.Text = text;
                        entry.SendCompleted();
                    }
                    else if (target is SearchBar searchBar)
                    {
                        searchBar.Text = text;
                        searchBar.OnSearchButtonPressed();
                    }
                    else
                    {
                        throw new InvalidOperationException($"{n} is not an entry");
                    }
                    break;
                case "toggle":
                    Tap(target is Switch || target is CheckBox ? target : null);
                    break;
                case "pick":
                    if (!(target is Picker picker) || !int.TryParse(words.Length > 2 ? words[2] : "", out int i) || i < 1 || i > picker.Items.Count)
                    {
                        throw new InvalidOperationException("pick N i: N a picker, i one of its items");
                    }
                    picker.SelectedIndex = i - 1;
                    break;
                case "tab":
                    var tabbed = App.TopPage is TabbedPage t ? t : (Shown(App.TopPage) as TabbedPage);
                    if (tabbed == null || n < 1 || n > tabbed.Children.Count)
                    {
                        throw new InvalidOperationException("tab N: one of the numbered tabs");
                    }
                    tabbed.CurrentPage = tabbed.Children[n - 1];
                    break;
                case "back":
                    Back();
                    break;
                case "help":
                    output.WriteLine(Help);
                    break;
                default:
                    throw new InvalidOperationException(Help);
            }
        }

        void Tap(object target)
        {
            switch (target)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case MenuItem item:
                    item.SendClicked();
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    break;
                case Cell cell when cell.Parent is ListView listView:
                    listView.SendItemTapped(cell.BindingContext);
                    break;
                case Cell cell:
                    cell.SendTapped();
                    break;
                case KeyValuePair<SelectableItemsView, View> item:
                    item.Key.SelectedItem = item.Value.BindingContext;
                    break;
                case KeyValuePair<Label, Span> link:
                    foreach (var recognizer in link.Value.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        recognizer.SendTapped(link.Key);
                    }
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        recognizer.SendTapped(view);
                    }
                    break;
                default:
                    throw new InvalidOperationException("nothing to tap there");
            }
        }

        /// <summary>The phone's back button: closes a popup, else the page may take it, else pops navigation, else the modal page.</summary>
        void Back()
        {
            var popup = BasePopup.OpenPopups.LastOrDefault();
            if (popup != null)
            {
                popup.LightDismiss();
                return;
            }
            var chain = new List<Page>();
            for (var page = App.TopPage; page != null; page = Shown(page))
            {
                chain.Add(page);
            }
            if (chain.Count == 0 || chain.Last().SendBackButtonPressed())
            {
                return;
            }
            var navigation = chain.OfType<NavigationPage>().LastOrDefault(p => p.Stack.Count > 1);
            if (navigation != null)
            {
                navigation.PopAsync();
            }
            else if (App.ModalStack.Count > 0)
            {
                App.MainPage.Navigation.PopModalAsync();
            }
        }
    }
}
