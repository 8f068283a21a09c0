/*
 * Base for blocks that compute a value of type T. Run wraps the subclass's RunInternal between
 * before-run and after-run callbacks and sorts any failure. Warnings are logged and turn into
 * default(T); error exceptions are logged, reported and rethrown as they are. Timeouts and
 * unexpected exceptions are wrapped in UBlockExecuteException. The behaviour passed to Run is kept
 * in a field for the logging and input helpers, so those helpers rely on Run having been called
 * first.
 */
using System;
using System.Collections.Generic;
using Ublockly.Control;
using UnityEngine;
namespace Ublockly {
[Serializable]
public abstract class RunnableObject<T> : UBlock,IDropdownControl{
    #region 添加的方法
    /// <summary>
    /// Last behaviour passed to Run. GetMessage and the Value helpers read it.
    /// </summary>
    [NonSerialized]
    private UBlockBehaviour ubb;

    /// <summary>
    /// By default there are no dropdown entries; subclasses override this to supply options for a
    /// field.
    /// </summary>
    public virtual Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
    {
      return null;
    }

    /// <summary>
    /// Lets callers holding an untyped UBlock run it and receive the result boxed as object.
    /// </summary>
    public override object RunWithOutTypeCheck(UBlockBehaviour ubb)
    {
      return Run(ubb);
    }
    #endregion
    public T Run(UBlockBehaviour ubb){
      this.ubb = ubb;
      try
      {
        CallBeforeBlockRunCallback(ubb);
        ubb.RunningBlock = this;
        var returnValue = RunInternal(ubb.gameObject, ubb);
        CallAfterBlockRunCallback(ubb, returnValue);
        return returnValue;
      }
      catch (UBlockFuncFinishedException)
      {
        // Function completion is signalled with an exception, which is rethrown untouched, with no
        // logging or callbacks.
        throw;
      }
      catch (UBlockExecuteWarningException e)
      {
          Debug.LogWarning(e, ubb.gameObject);
        CallOnWarningCallback(ubb,e);
        // A warning does not stop the block chain: the block yields default(T), for example null
        // or 0.
        return default(T);
      }
      catch (UBlockExecuteErrorException e)
      {
        OnException(e, ubb);
        CallOnExceptionCallback(ubb,e);
        // Error exceptions are rethrown as they are, not wrapped.
        throw;
      }
      catch (UBlockExecuteException)
      {
        // An already wrapped execution failure passes through so that it is not wrapped a second
        // time.
        throw ;
      }
      catch (UBlockExecuteTimeoutException timeoutEx)
      {
        if (ubb)
        {
          Debug.Log(Util.GetBlockInfo(ubb, this), ubb);
        }
        else
        {
          Debug.Log(Util.GetBlockInfo(ubb, this));
        }
        
        // Timeouts are logged with the block info and then wrapped.
        throw new UBlockExecuteException(ubb, this, timeoutEx);
      }
      catch (Exception e)
      {
        OnException(e, ubb);
        CallOnExceptionCallback(ubb,e);
        // Any other exception is logged, reported to the exception callback and wrapped together
        // with this block and behaviour.
        throw new UBlockExecuteException(ubb, this, e);
      }
    }

    public String GetMessage(object message) {
      // Appends the Util block info to the message. A null message prints as "Null".
      return (message == null ? "Null" : message.ToString()) + "\n" + Util.GetBlockInfo(ubb, this);
    }

    protected void Log(object o) {
      Debug.Log(GetMessage( o ), ubb );
    }

    protected void LogError(object o) {
      Debug.LogError(GetMessage(o), ubb);
    }

    protected void LogWarning(object o) {
      Debug.LogWarning(GetMessage(o), ubb);
    }

    public virtual T RunInternal(GameObject go, UBlockBehaviour ubb) {
      return default(T);
    }

    protected virtual void OnException(Exception e, UBlockBehaviour ubb) {
      Debug.LogError(GetMessage(e), ubb);
    }

    /// <summary>
    /// Runs an optional input with the stored behaviour. A missing input gives default(U).
    /// </summary>
    protected U Value<U>(InputValue<U> input) {
      if (input == null) {
        return default(U);
      }
      var ret = input.Run(ubb);
      return ret;
    }

    /// <summary>
    /// Throws a warning exception for a missing input or a null result. Run catches it, so the
    /// block returns default(T) and the chain carries on.
    /// </summary>
    protected U ValueOrException<U>(InputValue<U> input,
                                      string NullMessage)
    {
      if (input == null)
        throw new UBlockExecuteWarningException (this.ubb, this, NullMessage);
      U variable = input.Run(ubb);
      if (variable == null)
        throw new UBlockExecuteWarningException(this.ubb, this, NullMessage);
      return variable;
    }
    
    /// <summary>
    /// Same checks as ValueOrException, but raises an error exception, which Run logs, reports and
    /// rethrows.
    /// </summary>
    protected U ValueOrError<U>(InputValue<U> input,
      string NullMessage)
    {
      if (input == null)
        throw new UBlockExecuteErrorException(this.ubb, this, NullMessage);
      U variable = input.Run(ubb);
      if (variable == null)
        throw new UBlockExecuteErrorException(this.ubb, this, NullMessage);
      return variable;
    }

    public override string ToString() {
      // Example: a subclass Foo with T = int and id 3 prints "Foo<System.Int32> [ 3 ]".
      return GetType().Name + "<" + typeof(T) + "> [ " + id + " ]";
    }
}
}
