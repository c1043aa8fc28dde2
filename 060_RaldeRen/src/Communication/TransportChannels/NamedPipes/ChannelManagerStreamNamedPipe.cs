/*
 * Connects to a named pipe on the local machine, but only after a server instance is free.
 * ChannelManagerStreamNamedPipe first blocks in NamedPipesConnectionAwaiter.Wait, which polls the
 * Win32 WaitNamedPipe call until an instance is available, the timeout runs out or Break is
 * called. Only then does it create and connect the client stream. The open stream is exposed
 * through UnderlyingStream. Close calls Break first, so that a Wait running on another thread
 * stops looping, and then it disposes the stream.
 */
using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;

namespace RaldeRen.Communication.TransportChannels.NamedPipes
{
    internal class ChannelManagerStreamNamedPipe : ITransportClientStream
    {
        /// <summary>
        /// Null until Connect succeeds and again after Close. IsConnected and UnderlyingStream both
        /// read it, so UnderlyingStream returns null whenever no connection is open.
        /// </summary>
        private NamedPipeClientStream clientStream;
        private readonly string pipeName;
        private readonly NamedPipesConnectionAwaiter connectionAwaiter;

        public ChannelManagerStreamNamedPipe(string pipeName)
        {
            this.pipeName = pipeName;
            // One awaiter per instance. Its close flag is never reset, so once Close has run,
            // every later Connect on this instance fails at once with TimeoutException.
            this.connectionAwaiter = new NamedPipesConnectionAwaiter(pipeName);
        }

        public bool IsConnected
        {
            get { return this.clientStream != null && this.clientStream.IsConnected; }
        }

        public void Connect(int millisecondsTimeout)
        {
            // Timeout.Infinite (-1) waits until a pipe instance appears or Break is called. Any
            // other negative value returns false at once, so it lands in the TimeoutException
            // branch.
            bool awaited = connectionAwaiter.Wait(millisecondsTimeout);
            if (awaited)
            {
                // "." is the local machine. The stream is opened for both reading and writing, and
                // with asynchronous I/O enabled.
                this.clientStream = new NamedPipeClientStream(
                    ".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);

                // Runs with no timeout; it relies on Wait having just seen a free instance.
                this.clientStream.Connect();
            }
            else
            {
                throw new TimeoutException("ConnectTimeout");
            }
        }

        public void Close()
        {
            // Break comes first so a Connect still blocked in Wait on another thread gives up at
            // its next loop check.
            connectionAwaiter.Break();

            if (this.clientStream != null)
            {
                this.clientStream.Close();
                this.clientStream = null;
            }
        }

        public System.IO.Stream UnderlyingStream
        {
            get { return this.clientStream; }
        }
    }

    public class NamedPipesConnectionAwaiter
    {
        volatile bool close;
        readonly string fullPipeName;

        /// <summary>
        /// Constructor.
        /// Pipe Name is as in \\server\pipe\pipename, without the \\server\pipe prefix
        /// </summary>
        internal NamedPipesConnectionAwaiter(string pipeName)
        {
            // The \\.\pipe\ prefix targets the local machine, which matches the "." server used
            // when the client stream is created.
            fullPipeName = @"\\.\pipe\" + pipeName;
        }

        private static class Kernel32Native
        {
            /// <summary>
            /// A timeout of 0 tells WaitNamedPipe to use the default timeout set by the pipe
            /// server.
            /// </summary>
            public const uint NMPWAIT_USE_DEFAULT_WAIT = 0;
            public const uint NMPWAIT_WAIT_FOREVER = UInt32.MaxValue;
            public const uint ERROR_SEM_TIMEOUT = 121;

            [DllImport("kernel32.dll", EntryPoint = "WaitNamedPipe")]
            public static extern bool WaitNamedPipe([In] string lpNamedPipeName, uint nTimeOut);
        }

        public bool Wait(int millisecondsTimeout)
        {
            // When no instance exists yet, WaitNamedPipe returns false right away, so the sleeps
            // keep these loops from spinning.
            if (millisecondsTimeout == Timeout.Infinite)
            {
                while (!close)
                {
                    if (Kernel32Native.WaitNamedPipe(fullPipeName, Kernel32Native.NMPWAIT_USE_DEFAULT_WAIT))
                    {
                        return true;
                    }

                    Thread.Sleep(500);
                }
            }
            else
            {
                // Elapsed time is measured as the difference between two TickCount readings, which
                // still gives the right value if TickCount wraps.
                int start = Environment.TickCount;
                int now = 0;

                while (!close)
                {
                    if (now < millisecondsTimeout)
                    {
                        // The remaining budget. For example, with a 1000 ms timeout and 300 ms
                        // already used, the next call waits at most 700 ms. It is always positive
                        // here because now < millisecondsTimeout.
                        int intermediateTimeout = millisecondsTimeout - now;

                        if (Kernel32Native.WaitNamedPipe(fullPipeName, (uint)intermediateTimeout))
                        {
                            return true;
                        }

                        Thread.Sleep(100);

                        // Example: with a 1000 ms timeout, one failed full-length wait plus the
                        // 100 ms sleep brings now to about 1100. The next pass then breaks out and
                        // returns false.
                        now = Environment.TickCount - start;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Reached on timeout or after Break; true is returned only from inside a loop.
            return false;
        }

        public void Break()
        {
            this.close = true;
        }
    }
}
