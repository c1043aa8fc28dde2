using System;
using System.Threading;

namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// A token for the locking of a ReadWriteLock instance
    /// </summary>
    public abstract class ReadWriteLockToken : IDisposable
    {

        #region Properties
        /// <summary>
        /// Gets an instance of <see cref="ReadWriteLock"/> that this token refers to
        /// </summary>
        protected ReadWriteLock ReadWriteLock { get; private set; }

        /// <summary>
        /// Gets the type of the owner of this <see cref="ReadWriteLock"/> token and the lock.
        /// </summary>
        protected Type OwnerType { get; private set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadWriteLockToken"/> class.
        /// </summary>
        /// <param name="readWriteLock">The instance of <see cref="ReadWriteLock"/> to be locked</param>
        protected ReadWriteLockToken(ReadWriteLock readWriteLock, Type type)
        {
            // A null lock makes the token a no-op: no lock on construction and nothing on unlock.
            ReadWriteLock = readWriteLock;
            if (ReadWriteLock != null)
            {
                OwnerType = type;
                OnLock();
            }
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Is called from the constructor when the lock should be locked.
        /// </summary>
        protected abstract void OnLock();

        /// <summary>
        /// Is called from <see cref="Dispose"/> when the lock should be unlocked.
        /// </summary>
        protected abstract void OnUnlock();

        /// <summary>
        /// Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection.
        /// </summary>
        /// <remarks>Normally execution of the finalizer is not done. The implementation of
        /// Dispose is done correctly and issuing a trace message if it was notice.
        /// </remarks>
        ~ReadWriteLockToken()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            RaldeRen.Diagnostics.DebugTrace.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Internal, GetType().Name, "Dispose wurde für {0} in {1} von {2} nicht aufgerufen.", GetType(), OwnerType, ReadWriteLock.InstanceType);
        }

        public void Dispose()
        {
            if (ReadWriteLock != null)
            {
                OnUnlock();
                // Clearing the reference makes a second Dispose, Lock or Unlock do nothing, so the
                // lock is released at most once through Dispose.
                ReadWriteLock = null;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Lock ReadWrite lock
        /// </summary>
        public void Lock()
        {
            // Lock and Unlock do not track state, so calls must be balanced by the caller or the
            // lock's counts go wrong.
            if (ReadWriteLock != null)
            {
                OnLock();
            }
        }


        /// <summary>
        /// Unlock ReadWrite lock
        /// </summary>
        public void Unlock()
        {
            if (ReadWriteLock != null)
            {
                OnUnlock();
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// A read lock token
    /// </summary>
    /// <seealso cref="IDisposable" />
    /// <remarks>
    /// The usual implementation of this class will be in the following form:
    /// <code>
    /// using (readWriteLock.LockRead(this))
    /// {
    ///     // do something while ReadWriteLock is locked until
    ///     // the end of this block.
    /// }
    /// </code>
    /// </remarks>
    public class ReadLockToken : ReadWriteLockToken
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadLockToken"/> class.
        /// </summary>
        /// <param name="readWriteLock">The readWriteLock.</param>
        /// <param name="type">The type of the class to be locked.</param>
        internal ReadLockToken(ReadWriteLock readWriteLock, Type type) : base(readWriteLock, type) { }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Is called from the constructor when the lock should be locked.
        /// </summary>
        protected override void OnLock() => ReadWriteLock.BeginReading();

        /// <summary>
        /// Is called from <see cref="Dispose" /> when the lock should be unlocked.
        /// </summary>
        protected override void OnUnlock() => ReadWriteLock.EndReading();

        #endregion Methods
    }


    /// <summary>
    /// A write token for locking of a ReadWriteLock object
    /// </summary>
    /// <seealso cref="IDisposable" />
    /// <remarks>
    /// The usual implementation of this class will be in the following form:
    /// <code>
    /// using (readWriteLock.LockWrite(this))
    /// {
    ///     // do something while ReadWriteLock is locked until
    ///     // the end of this block.
    /// }
    /// </code>
    /// </remarks>
    public class WriteLockToken : ReadWriteLockToken
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteLockToken"/> class.
        /// </summary>
        /// <param name="readWriteLock">The readWriteLock.</param>
        /// <param name="type">The type of locked object.</param>
        internal WriteLockToken(ReadWriteLock readWriteLock, Type type) : base(readWriteLock, type) { }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Is called from the constructor when the lock should be locked.
        /// </summary>
        protected override void OnLock() => ReadWriteLock.BeginWriting();

        /// <summary>
        /// Is called from <see cref="Dispose"/> when the lock should be unlocked.
        /// </summary>
        protected override void OnUnlock() => ReadWriteLock.EndWriting();

        #endregion Methods

    }

    /// <summary>
    /// Readers share an AutoResetEvent held by the first reader and freed by the last; writers
    /// serialize on a Mutex and then take the same event, so a writer waits until no reader holds
    /// it.
    /// </summary>
    public sealed class ReadWriteLock : IDisposable
    {

        #region ReadWriteLock

        #region Properties

        #region InstanceType

        /// <summary>
        /// Gets the type of locked instance.
        /// </summary>
        /// <value>
        /// The type of locked instance.
        /// </value>
        public Type InstanceType { get; private set; }

        #endregion InstanceType

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="ReadWriteLock"/> for a given instance
        /// </summary>
        /// <param name="instance">An object that contains the instance of a class to be locked</param>
        /// <remarks>
        /// The usual constructor sequence will call with
        /// <c>this</c> as instance parameter value
        /// </remarks>
        public ReadWriteLock(object instance)
        {
            InstanceType = instance.GetType();
            readerEvent = new ManualResetEvent(false);
            mutex = new AutoResetEvent(true);
            writerMutex = new Mutex();
            // The counter starts at -1 so the first reader's increment reaches 0; it equals the
            // number of active readers minus one.
            counter = -1;
        }

        #endregion Constructor

        #region Methods

        #region LockRead

        /// <summary>
        /// Locks this instance for read access.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="ReadLockToken"/>
        /// </returns>
        public ReadLockToken LockRead(object owner) => new ReadLockToken(this, owner.GetType());

        #endregion LockRead

        #region LockWrite

        /// <summary>
        /// Locks this instance for write access.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="WriteLockToken"/>
        /// </returns>
        public WriteLockToken LockWrite(object owner) => new WriteLockToken(this, owner.GetType());

        #endregion LockWrite

        #region BeginWriting

        /// <summary>
        /// Begins the writing to an instance.
        /// </summary>
        internal void BeginWriting()
        {
            if (writerMutex == null || mutex == null)
            {
                return;
            }

            // The Mutex is owned by the calling thread, so EndWriting must run on the same thread
            // as BeginWriting.
            writerMutex.WaitOne();
            // Blocks until no reader group holds the event and no other writer is inside.
            mutex.WaitOne();
        }

        #endregion BeginWriting

        #region BeginReading

        /// <summary>
        /// Begins the reading from an instance
        /// </summary>
        /// <returns>
        /// The number of readers
        /// </returns>
        /// <remarks>This method should be only called by <see cref="ReadLockToken"/>.
        /// </remarks>
        internal int BeginReading()
        {
            if (readerEvent != null && mutex != null)
            {
                bool first;
                lock (counterLock)
                {
                    first = Interlocked.Increment(ref counter) == 0;
                }
                // Only the first reader takes the event on behalf of all readers; later readers
                // wait on readerEvent until it is set.
                if (first)
                {
                    mutex.WaitOne();
                    // Releases readers that arrived while the first reader was waiting for a
                    // writer to finish.
                    readerEvent.Set();
                }
                readerEvent.WaitOne();
            }
            return counter;
        }

        #endregion BeginReading

        #region EndWriting

        /// <summary>
        /// Ends the writing on an instance.
        /// </summary>
        internal void EndWriting()
        {
            if (writerMutex == null || mutex == null)
            {
                return;
            }

            // Sets the event before releasing the Mutex so the next writer or the first reader can
            // take it at once.
            mutex.Set();
            writerMutex.ReleaseMutex();
        }

        #endregion EndWriting

        #region EndReading

        /// <summary>
        /// Ends the reading on an instance.
        /// </summary>
        /// <returns>
        /// The number of readers
        /// </returns>
        /// <remarks>This method should be only called by <see cref="ReadLockToken">
        /// </see>.</remarks>
        internal int EndReading()
        {
            // When the count drops below zero the last reader has left; resetting readerEvent
            // makes the next first reader wait for the event again.
            if (readerEvent != null && mutex != null)
            {
                lock (counterLock)
                {
                    if (Interlocked.Decrement(ref counter) < 0)
                    {
                        readerEvent.Reset();
                        mutex.Set();
                    }
                }
            }
            return counter;
        }

        #endregion EndReading

        #region Dispose

        public void Dispose()
        {
            // After Dispose every Begin and End call returns without locking, because they check
            // these fields for null.
            if (readerEvent != null)
            {
                readerEvent.Close();
                readerEvent = null;
            }

            if (mutex != null)
            {
                mutex.Close();
                mutex = null;
            }

            if (writerMutex != null)
            {
                writerMutex.Close();
                writerMutex = null;
            }
        }

        #endregion Dispose


        #endregion Methods

        #endregion ReadWriteLock


        #region Fields

        private AutoResetEvent mutex;
        private Mutex writerMutex;
        private ManualResetEvent readerEvent;
        private int counter;
        private readonly object counterLock = new object();

        #endregion Fields


    }
}
