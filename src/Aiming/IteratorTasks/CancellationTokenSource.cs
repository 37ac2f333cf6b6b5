/*
 * Cancellation comes in two parts: the source holds the cancelled flag, an optional reason
 * exception and a single-use Canceled event, and each token only keeps a reference to its source
 * and reads through it. A default token, such as None, has no source, so it never reports
 * cancellation and Register ignores its handler. Cancel(Exception) stores the reason before
 * calling Cancel(), so ThrowIfCancellationRequested throws that reason instead of a new
 * TaskCanceledException.
 */
using System;
using System.Threading.Tasks;

namespace Aiming.IteratorTasks
{
    public struct CancellationToken
    {
        private CancellationTokenSource _source;

        internal CancellationToken(CancellationTokenSource source)
        {
            _source = source;
        }

        /// <summary>
        /// The default struct has a null source, so this token can never be cancelled.
        /// </summary>
        public static CancellationToken None = new CancellationToken();

        public bool IsCancellationRequested
        {
            get
            {
                if (_source == null)
                {
                    return false;
                }

                return _source.IsCancellationRequested;
            }
        }

        /// <summary>
        /// The handler goes onto the source's event and runs on a later Cancel call.
        /// </summary>
        public void Register(Action onCanceled)
        {
            if (_source != null)
            {
                _source.Canceled += onCanceled;
            }
        }

        public void ThrowIfCancellationRequested()
        {
            if (IsCancellationRequested)
            {
                // A reason passed to Cancel(Exception) is rethrown as given; plain Cancel() leaves
                // it null, so a TaskCanceledException is made.
                var exception = _source.CancelReason != null ? _source.CancelReason : new TaskCanceledException();

                throw exception;
            }
        }
    }

	public class CancellationTokenSource
    {
        private Exception _cancelReason = null;

		public CancellationTokenSource()
        {
            Token = new CancellationToken(this);
        }

        internal event Action Canceled;


        public CancellationToken Token
        {
            get;
            private set;
        }

        public bool IsCancellationRequested
        {
            get;
            private set;
        }

        public void Cancel()
        {
            // The flag is set before the handlers run, so a handler sees the token cancelled. The
            // handlers are dropped, so calling Cancel again runs none of them again.
            IsCancellationRequested = true;
            var onCanceled = Canceled;
            Canceled = null;

            if (onCanceled != null)
            {
                onCanceled();
            }
        }

        public void Cancel(Exception cancelReason)
        {
            _cancelReason = cancelReason;

            Cancel();
        }

        internal Exception CancelReason
        {
            get
            {
                return _cancelReason;
            }
        }
    }
}
