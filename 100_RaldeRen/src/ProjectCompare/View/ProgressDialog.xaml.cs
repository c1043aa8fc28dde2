/*
 * Shows a modal progress window while a task runs and blocks the caller until that task ends. Each
 * WaitOn overload builds the dialog, may attach a cancellation source and a progress reporter, and
 * then calls Run. Run awaits the task on a thread-pool thread, closes the window through its
 * dispatcher and returns the outcome. The Func overloads create the token source or progress
 * object, start the task with them, and dispose the source once the dialog returns. A close
 * requested by the user only cancels the token, and the window stays open until IsFinished is set.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RaldeRen.ProjectCompare.Model;
using lz = RaldeRen.Localization;


namespace RaldeRen.ProjectCompare.View
{
  public partial class ProgressDialog: Window
  {
    /// <summary>
    /// Null unless WithCancellation was called; the Closing handler cancels it when it is set.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;

    private ProgressDialog()
    {
      this.InitializeComponent();
      this.Owner = Application.Current.MainWindow;
      this.Closing += ProgressDialog_Closing;
    }

    private ProgressDialog(string title):this()
    {
      this.Title = title;
    }

    /// <summary>
    /// Set only on the UI thread by Run once the task has ended; until then the Closing handler
    /// refuses every close.
    /// </summary>
    public bool IsFinished { get; private set; }

    public bool IsWithCancellation { get; private set; }

    internal static void WaitOn(Task task, string title, NestableProgress progress)
    {
      var window = new ProgressDialog(title);
      window.WithProgress(progress);
      Run(task, window);
    }

    internal static T WaitOn<T>(Task<T> task, string title, NestableProgress progress)
    {
      var window = new ProgressDialog(title);
      window.WithProgress(progress);

      var t = Run(task, window);

      // The completion flag is dropped here, so a cancelled task yields default(T) with no sign of
      // the cancellation.
      return t.Value;
    }

    /// <summary>
    /// Returns false when the task ended with OperationCanceledException and true when it
    /// completed.
    /// </summary>
    internal static bool WaitOn(Task task, string title, CancellationTokenSource cancellationTokenSource, NestableProgress progress)
    {
      var window = new ProgressDialog(title);
      window.WithCancellation(cancellationTokenSource);
      window.WithProgress(progress);
      return Run(task, window);
    }

    internal static Result<T> WaitOn<T>(Task<T> task, string title, CancellationTokenSource cancellationTokenSource, NestableProgress progress)
    {
      var window = new ProgressDialog(title);
      window.WithCancellation(cancellationTokenSource);
      window.WithProgress(progress);
      return Run(task, window);
    }

    internal static bool WaitOn(Task task, string title, CancellationTokenSource cancellationTokenSource)
    {
      var window = new ProgressDialog(title);
      window.WithCancellation(cancellationTokenSource);
      return Run(task, window);
    }

    internal static Result<T> WaitOn<T>(Task<T> task, string title, CancellationTokenSource cancellationTokenSource)
    {
      var window = new ProgressDialog(title);
      window.WithCancellation(cancellationTokenSource);
      return Run(task, window);
    }

    internal static void WaitOn(Task task, string title)
    {
      var window = new ProgressDialog(title);
      Run(task, window);
    }

    internal static T WaitOn<T>(Task<T> task, string title)
    {
      var window = new ProgressDialog(title);
      var result = Run(task, window);
      return result.Value;
    }

    internal static bool WaitOn(Func<CancellationToken, NestableProgress, Task> func, string title)
    {
      // The task starts with this source's token before the dialog exists; the using block
      // disposes the source only after Run has waited for the task to end.
      using (var cancellationTokenSource = new CancellationTokenSource())
      {
        var progress = new NestableProgress();
        return WaitOn(func(cancellationTokenSource.Token, progress), title, cancellationTokenSource, progress);
      }
    }

    internal static Result<T> WaitOn<T>(Func<CancellationToken, NestableProgress, Task<T>> func, string title)
    {
      using (var cancellationTokenSource = new CancellationTokenSource())
      {
        var progress = new NestableProgress();
        return WaitOn<T>(func(cancellationTokenSource.Token, progress), title, cancellationTokenSource, progress);
      }
    }

    internal static bool WaitOn(Func<CancellationToken, Task> func, string title)
    {
      using (var cancellationTokenSource = new CancellationTokenSource())
      {
        return WaitOn(func(cancellationTokenSource.Token), title, cancellationTokenSource);
      }
    }

    internal static Result<T> WaitOn<T>(Func<CancellationToken, Task<T>> func, string title)
    {
      using (var cancellationTokenSource = new CancellationTokenSource())
      {
        return WaitOn<T>(func(cancellationTokenSource.Token), title, cancellationTokenSource);
      }
    }

    internal static void WaitOn(Func<NestableProgress, Task> func, string title)
    {
      var progress = new NestableProgress();
      WaitOn(func(progress), title, progress);
    }

    internal static T WaitOn<T>(Func<NestableProgress, Task<T>> func, string title)
    {
      var progress = new NestableProgress();
      return WaitOn<T>(func(progress), title, progress);
    }

    internal static void WaitOn(Func<Task> func, string title)
    {
      WaitOn(func(), title);
    }

    internal static T WaitOn<T>(Func<Task<T>> func, string title)
    {
      return WaitOn<T>(func(), title);
    }

    /// <summary>
    /// Returns true on completion and false on cancellation. Any other exception is rethrown inside
    /// the background task, so reading Result below surfaces it wrapped in an AggregateException.
    /// </summary>
    private static bool Run(Task task, ProgressDialog window)
    {
      var result = Task.Run(async () =>
      {
        var cancelled = false;
        Exception exception = null;

        try
        {
          // Awaiting on a pool thread leaves the UI thread free to run the modal loop of
          // ShowDialog.
          await task;
        }
        catch (OperationCanceledException)
        {
          cancelled = true;
        }
        catch (Exception ex)
        {
          exception = ex;
        }

        // force main window to close
        window.Dispatcher.Invoke(() =>
        {
          // IsFinished must be set before Close, or the Closing handler would cancel this close.
          // Invoke waits until the UI thread, running the dialog's loop, has done both.
          window.IsFinished = true;
          window.Close();
        });

        if (exception != null)
          throw exception;

        return !cancelled;
      });

      // ShowDialog blocks in a nested message loop until the Invoke above closes the window.
      if (!window.IsFinished)
        window.ShowDialog();

      // Blocks until the background work returns, which follows the window closing, so this wait
      // only covers the rethrow or the return.
      return result.Result;
    }

    private static Result<T> Run<T>(Task<T> task, ProgressDialog window)
    {
      var result = Task.Run(async () =>
      {
        var cancelled = false;
        Exception exception = null;
        // Stays default(T) when the task was cancelled or failed.
        var value = default(T);

        try
        {
          value = await task;
        }
        catch (OperationCanceledException)
        {
          cancelled = true;
        }
        catch (Exception ex)
        {
          exception = ex;
        }

        // force main window to close - may have been done already
        window.Dispatcher.Invoke(() =>
        {
          window.IsFinished = true;
          window.Close();
        });

        if (exception != null)
          throw exception;

        // Example: a task that stopped on its token gives Value = default(T) and RanToCompletion =
        // false.
        return new Result<T>(value, !cancelled);
      });

      if (!window.IsFinished)
        window.ShowDialog();

      return result.Result;
    }

    /// <summary>
    /// Current goes straight into the progress bar, and Message is passed as a key to the localized
    /// text lookup.
    /// </summary>
    private void Progress_ProgressChanged(object sender, ProgressReport e)
    {
      this.progressBar.Value = e.Current;
      this.message.Text = lz.TextRes.GetText(e.Message);
    }

    private void ProgressDialog_Closing(object sender, CancelEventArgs e)
    {
      this.cancelButton.IsEnabled = false;
      this.message.Text = lz.TextRes.GetText("MsgCancelling");
      this.cancellationTokenSource?.Cancel();
      // While the task still runs, the close is refused, so the user's close only requests
      // cancellation. Run's own Close succeeds because it sets IsFinished first.
      e.Cancel = !this.IsFinished;
    }

    /// <summary>
    /// Must run before the dialog is shown, because it also makes the cancel button visible.
    /// </summary>
    private void WithCancellation(CancellationTokenSource cancellationTokenSource)
    {
      this.IsWithCancellation = true;
      this.cancellationTokenSource = cancellationTokenSource;
      this.cancelButton.Visibility = Visibility.Visible;
    }

    private void WithProgress(NestableProgress progress)
    {
      // Leaving indeterminate mode lets the reported Current values fill the bar.
      this.progressBar.IsIndeterminate = false;
      progress.ProgressChanged += Progress_ProgressChanged;
    }
  }

  /// <summary>
  /// Pairs a task's value with whether the task ran to completion rather than being cancelled.
  /// </summary>
  public struct Result<T>
  {
    public Result(T value, bool successful)
    {
      this.Value = value;
      this.RanToCompletion = successful;
    }

    public T Value { get; }

    public bool RanToCompletion { get; }

    public override string ToString()
    {
      return $"{nameof(this.Value)}={this.Value}, {nameof(this.RanToCompletion)}={this.RanToCompletion}";
    }
  }
}
