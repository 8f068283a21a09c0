/*
 * A single-outcome asynchronous result: at most one of SetResult, SetException or SetCanceled may
 * be called, CheckState throws on a second call, and the matching callback fires synchronously
 * inside that call. Handlers attached after the outcome are not called, so consumers such as
 * TaskUtil.Single check the state flags themselves.
 */
using System;

namespace Ublockly.Block
{
    /// <summary>
    /// 表达异步任务，用于异步执行并在合适的时机返回结果
    /// </summary>
    public class Task<T>
    {
        //三件套回调
        public Action<T> OnComplete;
        public Action OnCancel;
        public Action<Exception> OnException;
        public Action<float> OnProcessChange;

        public bool IsCanceled { get; protected set; }

        public float Process { get; protected set; }

        public bool IsFaulted { get; protected set; }
        public bool IsCompleted { get; protected set; }
        public Exception Exception { get; protected set; }
        public T Result { get; protected set; }
        public Task()
        {
        }

        public void SetException(Exception exception)
        {
            CheckState();
            // Flags and values are set before the callback runs, so a handler already sees the
            // finished state.
            IsFaulted = true;
            Exception = exception;
            if (OnException != null)
                OnException(exception);
        }

        void CheckState()
        {
            if (IsFaulted)
                throw new Exception("Already set to faulted.");
            if (IsCanceled)
                throw new Exception("Already set to canceled.");
            if (IsCompleted)
                throw new Exception("Already set to completed.");
        }

        public void SetResult(T r)
        {
            CheckState();
            IsCompleted = true;
            Result = r;
            if (OnComplete != null)
                OnComplete(r);
        }

        public void SetCanceled()
        {
            CheckState();
            IsCanceled = true;
            if (OnCancel != null)
                OnCancel();
        }
        
        public void SetProcess(float p)
        {
            // Progress is neither guarded by CheckState nor range-checked, and it may change after
            // the task finishes.
            Process = p;
            if (OnProcessChange != null)
                OnProcessChange(p);
        }
    }
}
