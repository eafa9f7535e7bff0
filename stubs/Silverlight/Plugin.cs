// Stand-in for the Silverlight browser plug-in's part in a running application: it raises the
// application's and the page's events, delivers button presses, slider moves and mouse input,
// and runs the started timers. What the application's code throws meanwhile goes to
// Application.UnhandledException, and is thrown on when no handler sets Handled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Silverlight
{
    public static class Plugin
    {
        /// <summary>
        /// The time the timers have run to; it moves only in RunTimers.
        /// </summary>
        internal static TimeSpan Clock { get; private set; }

        public static void RaiseStartup(Application application) { Deliver(application.OnStartup); }

        /// <summary>
        /// Raises Loaded on the element and on every element below it.
        /// </summary>
        public static void RaiseLoaded(FrameworkElement element)
        {
            Deliver(element.OnLoaded);
            foreach (FrameworkElement child in Children(element).OfType<FrameworkElement>())
                RaiseLoaded(child);
        }

        public static void RaiseExit(Application application) { Deliver(application.OnExit); }

        /// <summary>
        /// Presses the button; a disabled one takes no press.
        /// </summary>
        public static void Click(Button button)
        {
            if (button.IsEnabled)
                Deliver(button.OnClick);
        }

        public static void Slide(Slider slider, double value) { Deliver(() => slider.Value = value); }

        public static void MouseDown(UIElement element, Point position) { Deliver(() => element.OnMouseLeftButtonDown(new MouseButtonEventArgs(position))); }

        public static void MouseMove(UIElement element, Point position) { Deliver(() => (UIElement.mouseCaptured ?? element).OnMouseMove(new MouseEventArgs(position))); }

        public static void MouseUp(UIElement element, Point position) { Deliver(() => (UIElement.mouseCaptured ?? element).OnMouseLeftButtonUp(new MouseButtonEventArgs(position))); }

        /// <summary>
        /// Ticks the started timers, the one due first each time, one interval at a time, until
        /// every one of them has stopped.
        /// </summary>
        public static void RunTimers()
        {
            while (DispatcherTimer.Started.Count > 0)
            {
                DispatcherTimer timer = DispatcherTimer.Started.OrderBy(started => started.due).First();
                Clock = timer.due;
                timer.due += timer.Interval;
                Deliver(timer.OnTick);
            }
        }

        /// <summary>
        /// The visual children: a Panel's Children, or a UserControl's Content.
        /// </summary>
        public static IEnumerable<UIElement> Children(UIElement element)
        {
            if (element is Panel panel)
                return panel.Children;
            if (element is UserControl userControl && userControl.Content != null)
                return new[] { userControl.Content };
            return Enumerable.Empty<UIElement>();
        }

        private static void Deliver(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
                Application.Current?.OnUnhandledException(args);
                if (!args.Handled)
                    throw;
            }
        }
    }
}
