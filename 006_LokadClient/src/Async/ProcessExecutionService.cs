using System;
using System.Threading;
using Lokad.Client.Rules;
using Lokad.Rules;

namespace Lokad.Client.Async
{
	/// <summary>
	/// Runs a work on its own thread and reports it to an <see cref="IProcessView"/>: the messages
	/// written to the work's scope are listed, Stop aborts the work, Close is enabled once it ends.
	/// </summary>
	public sealed class ProcessExecutionService
	{
		readonly IProcessView _view;
		Action _stop = () => { };

		public ProcessExecutionService(IProcessView view)
		{
			_view = view;
			_view.StopClick += () => _stop();
			_view.CloseClick += () => _view.Close();
		}

		public IProcessContext Do<T>(Func<IProcessContext, T> work, Action<IProcessContext, ProcessResult<T>> done)
		{
			var context = new ProcessContext(_view);
			// Called from a running message loop, the caller resets and shows the view before that
			// loop pumps again: the work waits for it, so its messages land on the view shown.
			var caller = System.Windows.Forms.Application.MessageLoop ? SynchronizationContext.Current : null;
			_view.Invoke(() =>
				{
					_view.EnableCloseButton(false);
					_view.EnableStopButton(true);
				});

			var thread = new Thread(() =>
				{
					if (caller != null)
						caller.Send(s => { }, null);
					ProcessResult<T> result;
					try
					{
						result = new ProcessResult<T>(work(context), null);
					}
					catch (ThreadAbortException ex)
					{
						Thread.ResetAbort();
						context.Scope.Error("Stopped by the user.");
						result = new ProcessResult<T>(default(T), ex);
					}
					catch (Exception ex)
					{
						context.Scope.Error(ex.Message);
						result = new ProcessResult<T>(default(T), ex);
					}
					var failed = false;
					result.HandleException(ex => failed = true);
					_view.Invoke(() =>
						{
							_view.SetProgress(failed ? 0 : 1);
							_view.EnableStopButton(false);
							_view.EnableCloseButton(true);
						});
					done(context, result);
				}) { IsBackground = true, Name = "Process" };
			_stop = thread.Abort;
			thread.Start();
			return context;
		}

		sealed class ProcessContext : IProcessContext
		{
			readonly IProcessView _view;
			readonly IWorkScope _scope;

			public ProcessContext(IProcessView view)
			{
				_view = view;
				_scope = new WorkScope("", (level, path, message) => view.Invoke(() => view.Write(level, path, message)));
			}

			public IWorkScope Scope
			{
				get { return _scope; }
			}

			public void Update(Action<IProcessReporting> action)
			{
				_view.Invoke(() => action(_view));
			}

			public void Show()
			{
				_view.ShowModal();
			}
		}
	}
}
