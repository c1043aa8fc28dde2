/*
 * Runs a delegate while holding a read, upgradeable read or write lock on a ReaderWriterLockSlim,
 * releasing that lock in a finally block so it is freed even when the delegate throws.
 */
using System.Threading;
using System;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    public static class ReaderWriterLockExtensions
    {
        public static T InvokeWithReadLock<T>(
            this ReaderWriterLockSlim readerWriterLock,
            Func<T> invokeAction)
        {
            readerWriterLock.EnterReadLock();
            try
            {
                return invokeAction.Invoke();
            }
            finally
            {
                readerWriterLock.ExitReadLock();
            }
        }

        public static T InvokeWithUpgradeableLock<T>(
            this ReaderWriterLockSlim readerWriterLock, 
            Func<ReaderWriterLockSlim, T> invokeAction)
        {
            readerWriterLock.EnterUpgradeableReadLock();
            try
            {
                // The lock is handed to the delegate so it can enter the write lock while the
                // upgradeable lock is held; it must exit that write lock itself.
                return invokeAction.Invoke(readerWriterLock);
            }
            finally
            {
                readerWriterLock.ExitUpgradeableReadLock();
            }
        }
 
        public static void InvokeWithWriteLock(
            this ReaderWriterLockSlim readerWriterLock,
            Action invokeAction)
        {
            readerWriterLock.EnterWriteLock();
            try
            {
                invokeAction.Invoke();
            }
            finally
            {
                readerWriterLock.ExitWriteLock();
            }
        }
    }
}
