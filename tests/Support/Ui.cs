using System.Runtime.ExceptionServices;
using Xunit;

namespace BeldeRex.QuickSQL.Tests;

/// <summary>
/// Every test that makes a control runs it on this one window thread, as the program runs its
/// windows on one thread: under mono, the continuations of awaits in windows go to the first
/// thread that ever made a control, so that thread must be the one that keeps pumping messages.
/// </summary>
public static class Ui
{
    private static readonly Lazy<Control> invoker = new(StartThread);

    private static Control StartThread()
    {
        Control control = null!;
        using ManualResetEventSlim ready = new();
        Thread thread = new(() =>
        {
            control = new Control();
            control.CreateControl();
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.Wait();
        return control;
    }

    /// <summary>
    /// Runs <paramref name="body"/> on the window thread and waits until it ends, its awaits
    /// included, for at most a minute.
    /// </summary>
    public static void Run(Func<Task> body)
    {
        TaskCompletionSource<bool> done = new();
        invoker.Value.BeginInvoke(new Action(async () =>
        {
            try
            {
                await body();
                done.SetResult(true);
            }
            catch (Exception ex)
            {
                done.SetException(ex);
            }
        }));
        try
        {
            if (!done.Task.Wait(TimeSpan.FromMinutes(1)))
                throw new TimeoutException("The window test did not end.");
        }
        catch (AggregateException ex)
        {
            ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
        }
    }

    public static void Run(Action body) => Run(() =>
    {
        body();
        return Task.CompletedTask;
    });

    /// <summary>
    /// Lets messages and continuations run on the window thread until the condition holds, for at
    /// most ten seconds.
    /// </summary>
    public static async Task Until(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
            await Task.Delay(20);
        Assert.True(condition(), "The window did not get there in time.");
    }
}

/// <summary>
/// Runs what is posted, at once or through the window thread's context, and keeps what it throws:
/// an async void method's failure is posted to the context it started on.
/// </summary>
public sealed class CatchingContext(SynchronizationContext? next = null) : SynchronizationContext
{
    public Exception? Thrown { get; private set; }

    public override void Post(SendOrPostCallback d, object? state)
    {
        void Run(object? s)
        {
            try { d(s); }
            catch (Exception ex) { Thrown = ex; }
        }
        if (next is null)
            Run(state);
        else
            next.Post(Run, state);
    }
}

/// <summary>
/// Closes the window as a user who keeps none of its documents' changes: they are marked saved
/// first, so no question about them holds the window thread.
/// </summary>
public static class Windows
{
    public static void CloseDiscarding(Form form)
    {
        foreach (var document in form.Controls.OfType<BeldeRex.Controls.DocumentControl>().SelectMany(c => c.Documents).OfType<BeldeRex.QuickSQL.Engine.Result.SqlQueryResult>())
            document.SetSaved(true);
        form.Close();
    }
}

/// <summary>
/// The tests that show windows, in-process or as the program's own process, run one at a time.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class WindowsCollection
{
    public const string Name = "Windows";
}
