using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace MelveLor.Browser.Shared
{
	/// <summary>
	/// Base class für IBrowser-Implementierungen
	/// </summary>
	public abstract class BrowserBase : IBrowser, IDisposable, IBrowser2
	{
		public BrowserBase()
		{
			// The callbacks are created once so every Post reuses the same delegates.
			InitializeDelegates();
		}

		#region IBrowser Members

		protected BrowserInfo _browserInfo;
		public virtual BrowserInfo BrowseInformation
		{
			get { return _browserInfo; }
		}

		protected int _iLCID = 1031; // always use German !!!
		public virtual int LCID
		{
			get { return _iLCID; }
			set { _iLCID = value; }
		}

		protected string _sSeperator = ".";

		/// <summary>
		/// default seperator for alias and namespace, can be !, . or something other
		/// </summary>
		public virtual string Seperator
		{
			get { return _sSeperator; }
			set { _sSeperator = value; }
		}

		protected bool _bReadItemProperties = true;

		/// <summary>
		/// Allow overwrite of property type by item attribute (true(default) or not (false)
		/// e.g. for a value attribute(using BrowseStringArray, BrowseFloatArray) --> set this flag to false;
		/// </summary>
		public virtual bool ReadItemProperties
		{
			get { return _bReadItemProperties; }
		}

		protected string _sInitInfo;

		/// <summary>
		/// contains the initialization info from control
		/// (e.g. for loading and saving)
		/// </summary>
		public virtual string InitInfo
		{
			get { return _sInitInfo; }
		}

		protected Dictionary<string, StructureInfo> _structures = new Dictionary<string, StructureInfo>();

		/// <summary>
		/// The available structures
		/// </summary>
		public virtual StructureInfo[] Structures
		{
			get
			{
				// Returns a new array, so callers cannot change _structures through it. The order
				// follows dictionary enumeration.
				List<StructureInfo> l = new List<StructureInfo>();
				foreach (StructureInfo si in _structures.Values)
				{
					l.Add(si);
				}
				return l.ToArray();
			}
		}

		public abstract void Initialize(BrowserInitInfo initInfo);

		public abstract IBranch Browse(IBranch branch, bool bDeep);

		public virtual StructureInfo GetStructure(string sStructName)
		{
			// Returns null for an unknown name; a null name throws from ContainsKey.
			if (_structures.ContainsKey(sStructName))
			{
				return _structures[sStructName];
			}

			return null;
		}

		protected List<ErrorEntry> _errorEntries = new List<ErrorEntry>();

		/// <summary>
		/// Error-List
		/// </summary>
		public virtual ErrorEntry[] Errors
		{
			// Returns a snapshot; later errors do not appear in an array already returned.
			get { return _errorEntries.ToArray(); }
		}

		public event EventHandler ErrorsChanged;

		protected virtual void OnErrorsChanged()
		{
			if (ErrorsChanged != null)
			{
				ErrorsChanged(this, EventArgs.Empty);
			}
		}

		public virtual bool HasConfigurationDialog
		{
			get { return false; }
		}

		public virtual BrowserDialogResult ShowConfigurationDialog(string sConfiguration)
		{
			// Returns null by default; call it only when HasConfigurationDialog is true.
			return null;
		}

		/// <summary>
		/// get properties like units (from external sources)
		/// </summary>
		/// <param name="itemInfo">item with alias and existing full qualified ItemId</param>
		/// <returns>item with added info</returns>
		public virtual ItemInfo GetItemProperties(ItemInfo itemInfo)
		{
			// nothing to do here
			return itemInfo;
		}

		public virtual bool HasPropertiesDialog
		{
			get { return false; }
		}

		public virtual BrowserDialogResult ShowDialog()
		{
			// Without a properties dialog the result is always Cancel, so callers take no
			// selection.
			return new BrowserDialogResult() { DialogResult = DialogResult.Cancel };
		}

		#endregion

		#region IDisposable Members

		~BrowserBase()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) below.
			Dispose(false);
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) below.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#region Asynchronous operations support

		#region Delegates

		private SendOrPostCallback onProgressReportDelegate;
		private SendOrPostCallback onBrowseCompletedDelegate;

		private AsyncOperation _asyncOperation;
		protected bool _bCancelationPending = false;

		#endregion

		/// <summary>
		/// initialize Asynchronous environment and delegates
		/// </summary>
		private void InitializeDelegates()
		{
			onProgressReportDelegate = new SendOrPostCallback(ReportProgress);
			onBrowseCompletedDelegate = new SendOrPostCallback(BrowseCompletedMethod);
		}

		private void ReportProgress(object state)
		{
			BrowseProgressChangedEventArgs e = state as BrowseProgressChangedEventArgs;
			OnProgressChanged(e);
		}

		/// <summary>
		/// called by asynchron Browse
		/// </summary>
		protected void ReportProgress(int iPercent, string sMessage)
		{
			BrowseProgressChangedEventArgs e = new BrowseProgressChangedEventArgs(
				iPercent, sMessage);
			if (_asyncOperation != null)
			{
				// Post is asynchronous, so the handler runs later on the captured context.
				// Sleep(0) gives up the rest of the time slice so that context can process the
				// post.
				_asyncOperation.Post(onProgressReportDelegate, e);
				// "Intend to leave the processor"
				System.Threading.Thread.Sleep(0);
			}
			else
			{
				// With no asynchronous operation (a direct Browse call), progress is raised at
				// once on the current thread.
				onProgressReportDelegate(e);
			}
		}

		// This method is invoked via the AsyncOperation object,
		// so it is guaranteed to be executed on the correct thread.
		private void BrowseCompletedMethod(object state)
		{
			BrowseCompletedEventArgs e = state as BrowseCompletedEventArgs;
			OnBrowseCompleted(e);
		}

		/// <summary>
		/// called by asynchron Browse
		/// </summary>
		private void BrowseCompletionMethod(IBranch result, Exception exception,
			bool canceled, AsyncOperation asyncOp)
		{
			BrowseCompletedEventArgs e = new BrowseCompletedEventArgs(
				result, exception, canceled, asyncOp.UserSuppliedState);
			// The browser is free again before the completion is posted, so a BrowseCompleted
			// handler may start the next browse.
			_bCancelationPending = false;
			_asyncOperation = null;
			asyncOp.PostOperationCompleted(onBrowseCompletedDelegate, e);
		}

		private delegate void BrowseWorkerEventHandler(IBranch branch, bool bDeep, AsyncOperation asyncOperation);

		/// <summary>
		/// start Browse within separate thread
		/// </summary>
		public void BrowseAsync(IBranch branch, bool bDeep)
		{
			// A non-null _asyncOperation marks a browse in progress; only one may run at a time.
			if (_asyncOperation != null)
			{
				throw new InvalidOperationException(
					"Browser is currently busy and cannot run multiple tasks concurrently.");
			}

			// Create an AsyncOperation.
			_asyncOperation = AsyncOperationManager.CreateOperation(null);

			// Start the asynchronous operation.
			BrowseWorkerEventHandler workerDelegate = new BrowseWorkerEventHandler(BrowseWorker);
			// Runs BrowseWorker on a thread-pool thread. Exceptions from Browse are caught there
			// and delivered in the completion args, never thrown to this caller.
			workerDelegate.BeginInvoke(branch, bDeep, _asyncOperation, null, null);
		}

		/// <summary>
		/// runs Browse within separate thread
		/// </summary>
		private void BrowseWorker(IBranch branch, bool bDeep, AsyncOperation asyncOperation)
		{
			Exception exception = null;
			IBranch result = null;

			try
			{
				result = Browse(branch, bDeep);
			}
			catch (Exception e)
			{
				exception = e;
			}

			// The base class never interrupts Browse. The canceled flag only says whether
			// CancelAsync was called before Browse returned, so Browse implementations must poll
			// _bCancelationPending themselves to stop early.
			BrowseCompletionMethod(result, exception, this._bCancelationPending, asyncOperation);
		}

		/// <summary>
		/// Cancel the asynchronous operation.
		/// </summary>
		public void CancelAsync()
		{
			if (_asyncOperation != null)
			{
				// Has no effect when no asynchronous browse is running.
				_bCancelationPending = true;
			}
		}

		#endregion

		#region events

		/// <summary>
		/// Occurs when the browser progress makes progress.
		/// </summary>
		public event BrowseProgressChangedEventHandler ProgressChanged;

		protected void OnProgressChanged(BrowseProgressChangedEventArgs e)
		{
			if (ProgressChanged != null)
			{
				ProgressChanged(e);
			}
		}

		/// <summary>
		/// Occurs when the browsing completes (either normally or as a result of cancellation).
		/// </summary>
		public event BrowseCompletedEventHandler BrowseCompleted;

		protected void OnBrowseCompleted(BrowseCompletedEventArgs e)
		{
			if (BrowseCompleted != null)
			{
				BrowseCompleted(this, e);
			}
		}

		#endregion

		/// <summary>
		/// get the item id from alias (use PLC module extension if supported)
		/// </summary>
		/// <remarks>use in description/alias generation</remarks>
		public string GetItemId(string alias)
		{
			return OnGetItemId(alias);
		}

		/// <summary>
		/// get the item id from alias (default alias is taken)
		/// </summary>
		/// <remarks>use in description/alias generation</remarks>
		protected virtual string OnGetItemId(string alias)
		{
			// use alias for refernce if not overwritten
			return alias;
		}

		/// <summary>
		/// get the item ids from aliases (use PLC module extension if supported)
		/// </summary>
		/// <remarks>use in description/alias generation</remarks>
		public string[] GetItemIdRange(string[] aliases)
		{
			return OnGetItemIdRange(aliases);
		}

		/// <summary>
		/// get the item ids from aliases (use PLC module extension if supported)
		/// </summary>
		/// <remarks>use in description/alias generation</remarks>
		protected virtual string[] OnGetItemIdRange(string[] aliases)
		{
			// use alias for refernce if not overwritten
			return aliases;
		}
	}
}
