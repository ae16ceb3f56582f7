using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Renvolin.Utilities
{
    /// <summary>
    /// The message log. Keeps every message, and hands messages and progress to the delegates that the
    /// main window registers, on the thread that registered them (the UI thread). Without a window
    /// (tests, command line) the messages are only kept. Names no WPF type, so it runs under Mono.
    /// </summary>
    public static class M
    {
        /// <summary>
        /// Shows a message in the main window (MainWindow.ShowMessage).
        /// </summary>
        public static UpdateString ShowMessage;

        /// <summary>
        /// Moves the main window's progress bar (MainWindow.updateBar).
        /// </summary>
        public static UpdateStatusBarDelegate UpdateProgressBar;

        /// <summary>
        /// Shows the time left of a job (MainWindow.UpdateETAtext).
        /// </summary>
        public static UpdateString ShowETA;

        /// <summary>
        /// Shows a link in the main window (MainWindow.ShowMessage_asHyperLink).
        /// </summary>
        public static UpdateStringHyperLink ShowHyperLink;

        /// <summary>
        /// The UI thread's context, where the delegates above are called.
        /// </summary>
        public static SynchronizationContext UIContext;

        private static readonly List<string> messages = new List<string>();

        /// <summary>
        /// Registers the window's delegates; call on the UI thread.
        /// </summary>
        public static void Register(UpdateString showMessage, UpdateStatusBarDelegate updateBar, UpdateString showETA, UpdateStringHyperLink showHyperLink)
        {
            UIContext = SynchronizationContext.Current;
            ShowMessage = showMessage;
            UpdateProgressBar = updateBar;
            ShowETA = showETA;
            ShowHyperLink = showHyperLink;
        }

        /// <summary>
        /// A copy of the messages sent so far.
        /// </summary>
        public static List<string> Messages
        {
            get
            {
                lock (messages)
                {
                    return new List<string>(messages);
                }
            }
        }

        public static void SendMessage(string message)
        {
            lock (messages)
            {
                messages.Add(message);
            }
            Trace.WriteLine(message);
            UpdateString show = ShowMessage;
            if (show != null)
            {
                OnUIThread(() => show(message));
            }
        }

        /// <summary>
        /// Short form of SendMessage.
        /// </summary>
        public static void MM(string message)
        {
            SendMessage(message);
        }

        public static void UpdateBar(int percent)
        {
            UpdateStatusBarDelegate bar = UpdateProgressBar;
            if (bar != null)
            {
                OnUIThread(() => bar(percent));
            }
        }

        /// <summary>
        /// Sends a text with its link; the log keeps the text and the link.
        /// </summary>
        public static void SendHyperLink(string text, string link)
        {
            lock (messages)
            {
                messages.Add(text + " " + link);
            }
            Trace.WriteLine(text + " " + link);
            UpdateStringHyperLink show = ShowHyperLink;
            if (show != null)
            {
                OnUIThread(() => show(text, link));
            }
        }

        public static void UpdateETA(string progress)
        {
            UpdateString eta = ShowETA;
            if (eta != null)
            {
                OnUIThread(() => eta(progress));
            }
        }

        private static void OnUIThread(Action action)
        {
            SynchronizationContext context = UIContext;
            if (context == null || context == SynchronizationContext.Current)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }
    }

    /// <summary>
    /// "text".SendMessage(): sends the text to the message log.
    /// </summary>
    public static class MessageExtensions
    {
        public static void SendMessage(this string message)
        {
            M.SendMessage(message);
        }
    }
}
