// Stand-in for the Android phone's main (UI) thread: one loop thread runs every dispatched action, timer tick and
// await continuation (through its SynchronizationContext), as the phone's looper does.
using Microsoft.Maui.Dispatching;

namespace CYBERIO.Invoice.Device
{
	public sealed class LoopDispatcher : IDispatcher, IDispatcherProvider
	{
		readonly object _gate = new object();
		readonly Queue<Action> _queue = new Queue<Action>();
		readonly List<(DateTime due, long order, Action action)> _timed = new List<(DateTime, long, Action)>();
		long _order;
		int _running;
		int _operations;
		public Thread Thread { get; }
		public LoopSynchronizationContext Context { get; }
		/// <summary>When the loop last ran something.</summary>
		public DateTime LastWork { get; private set; } = DateTime.UtcNow;
		/// <summary>async void methods started on the loop and not yet ended.</summary>
		public int Operations => Volatile.Read(ref _operations);
		public Action<Exception> Error { get; set; } = e => Console.Error.WriteLine("[device] " + e);

		public LoopDispatcher()
		{
			Context = new LoopSynchronizationContext(this);
			Thread = new Thread(Run) { IsBackground = true, Name = "device main thread" };
			Thread.Start();
		}

		/// <summary>
		/// Gives this dispatcher on any thread; MAUI's provider gives null on a thread without one,
		/// such as an Android thread with no looper.
		/// </summary>
		public IDispatcher GetForCurrentThread() => this;
		public bool IsDispatchRequired => Thread.CurrentThread != Thread;

		public bool Dispatch(Action action)
		{
			lock (_gate) { _queue.Enqueue(action); Monitor.PulseAll(_gate); }
			return true;
		}

		public bool DispatchDelayed(TimeSpan delay, Action action)
		{
			lock (_gate) { _timed.Add((DateTime.UtcNow + delay, _order++, action)); Monitor.PulseAll(_gate); }
			return true;
		}

		public IDispatcherTimer CreateTimer() => new LoopTimer(this);

		/// <summary>Runs func on the loop and waits for its result (from another thread).</summary>
		public T Invoke<T>(Func<T> func)
		{
			if (!IsDispatchRequired) return func();
			var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Dispatch(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
			return done.Task.GetAwaiter().GetResult();
		}

		public void Invoke(Action action) => Invoke(() => { action(); return 0; });

		/// <summary>Nothing queued, nothing running, no timer due.</summary>
		public bool IsEmpty
		{
			get
			{
				lock (_gate)
					return _queue.Count == 0 && _running == 0 && !_timed.Any(t => t.due <= DateTime.UtcNow);
			}
		}

		internal void OperationStarted() => Interlocked.Increment(ref _operations);
		internal void OperationCompleted() => Interlocked.Decrement(ref _operations);

		void Run()
		{
			SynchronizationContext.SetSynchronizationContext(Context);
			while (true)
			{
				Action next = null;
				lock (_gate)
				{
					while (next == null)
					{
						var now = DateTime.UtcNow;
						var due = _timed.Where(t => t.due <= now).OrderBy(t => t.due).ThenBy(t => t.order).FirstOrDefault();
						if (due.action != null) { _timed.Remove(due); next = due.action; }
						else if (_queue.Count > 0) next = _queue.Dequeue();
						else
						{
							var wait = _timed.Count == 0 ? Timeout.InfiniteTimeSpan : _timed.Min(t => t.due) - now;
							Monitor.Wait(_gate, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
						}
					}
					_running = 1;
				}
				// An exception from a dispatched action goes to Error and the loop goes on; on
				// Android, one unhandled on the main thread ends the app.
				try { next(); }
				catch (Exception e) { Error(e); }
				finally
				{
					SynchronizationContext.SetSynchronizationContext(Context);
					lock (_gate) { _running = 0; LastWork = DateTime.UtcNow; }
				}
			}
		}
	}

	public sealed class LoopSynchronizationContext : SynchronizationContext
	{
		readonly LoopDispatcher _loop;
		public LoopSynchronizationContext(LoopDispatcher loop) { _loop = loop; }
		public override void Post(SendOrPostCallback d, object state) => _loop.Dispatch(() => d(state));
		public override void Send(SendOrPostCallback d, object state) => _loop.Invoke(() => d(state));
		/// <summary>
		/// Copies are this context itself; the base class returns a new plain
		/// SynchronizationContext.
		/// </summary>
		public override SynchronizationContext CreateCopy() => this;
		/// <summary>
		/// Unlike the base class's empty methods, these count async void methods for Operations.
		/// </summary>
		public override void OperationStarted() => _loop.OperationStarted();
		public override void OperationCompleted() => _loop.OperationCompleted();
	}

	sealed class LoopTimer : IDispatcherTimer
	{
		readonly LoopDispatcher _loop;
		int _generation;
		public LoopTimer(LoopDispatcher loop) { _loop = loop; }
		public TimeSpan Interval { get; set; }
		public bool IsRepeating { get; set; } = true;
		public bool IsRunning { get; private set; }
		public event EventHandler Tick;

		public void Start()
		{
			if (IsRunning) return;
			IsRunning = true;
			Schedule(++_generation);
		}

		public void Stop()
		{
			IsRunning = false;
			_generation++;
		}

		void Schedule(int generation) => _loop.DispatchDelayed(Interval, () =>
		{
			if (!IsRunning || generation != _generation) return;
			if (!IsRepeating) IsRunning = false;
			Tick?.Invoke(this, EventArgs.Empty);
			if (IsRunning && generation == _generation) Schedule(generation);
		});
	}
}
