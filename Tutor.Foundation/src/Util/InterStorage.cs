/*
 * A process-wide, lock-guarded list that parks objects under a long receipt, so code can pass an
 * object on by handing over only that number. Add stores a value and returns its receipt. Get
 * finds a value by receipt or by a custom predicate and removes it by default. Erase removes every
 * holder with a given receipt, and Recycle drops holders that have been read but kept. All state
 * is static, and Add, Get, Erase and Recycle each take the one AutoResetEvent with WaitOne and
 * release it with Set in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tutor.Foundation.NativeApi;

namespace Tutor.Foundation.Util
{
  public class InterStorage
  {
    /// <summary>
    /// Starts signalled, so it works as a mutex: WaitOne lets exactly one thread through and resets
    /// the event, and Set lets the next thread in.
    /// </summary>
    private static AutoResetEvent _lock;
    private static List<DataHolder> _holders;

    static InterStorage()
    {
      InterStorage._lock = new AutoResetEvent(true);
      InterStorage._holders = new List<DataHolder>();
    }

    private static void FinalDestroy()
    {
      foreach (InterStorage.DataHolder dataHolder in InterStorage._holders.Where<InterStorage.DataHolder>((Func<InterStorage.DataHolder, bool>) (holder => holder._disposable)))
        SafeDisposer<IDisposable>.DisposeMe(dataHolder._data as IDisposable);
      InterStorage._holders.Clear();
      InterStorage._lock.Dispose();
      InterStorage._lock = (AutoResetEvent) null;
    }

    /// <summary>
    /// A receipt of 0 asks Kernel32Api.GetPerformanceCounter for a new one; any other value is used
    /// as given. Nothing checks for an existing holder, so duplicate receipts can exist, and Get
    /// then returns the earliest one added.
    /// </summary>
    public static long Add(object value, long receipt = 0)
    {
      try
      {
        InterStorage._lock.WaitOne();
        InterStorage.DataHolder dataHolder = new InterStorage.DataHolder()
        {
          _receipt = receipt == 0L ? Kernel32Api.GetPerformanceCounter() : receipt,
          _data = value,
          _disposable = value is IDisposable,
          _used = false
        };
        receipt = dataHolder._receipt;
        InterStorage._holders.Add(dataHolder);
        return receipt;
      }
      catch (Exception ex)
      {
        Tutor.Foundation.Util.Logger.CommonLogger.Warn(Logger.Formatter4, (object) string.Format("InterStorage receipt is {0}", (object) receipt), (object) ex.Message, (object) ex.StackTrace, (object) ex.InnerException?.Message);
      }
      finally
      {
        InterStorage._lock.Set();
      }
      // Reached only when storing failed and the failure was logged, so 0 means no receipt was
      // issued.
      return 0;
    }

    /// <summary>
    /// When condition is given it replaces the receipt match, and the receipt is then used only in
    /// the log text. With recycle false the holder stays but is marked used, so a later Recycle
    /// removes it. If nothing matches, or an exception is thrown (such as a failed cast to TValue),
    /// exist is false and default(TValue) is returned.
    /// </summary>
    public static TValue Get<TValue>(
      long receipt,
      ref bool exist,
      bool recycle = true,
      Func<InterStorage.DataHolder, bool> condition = null)
    {
      exist = false;
      try
      {
        InterStorage._lock.WaitOne();
        InterStorage.DataHolder dataHolder = condition == null ? InterStorage._holders.FirstOrDefault<InterStorage.DataHolder>((Func<InterStorage.DataHolder, bool>) (holder => holder._receipt == receipt)) : InterStorage._holders.FirstOrDefault<InterStorage.DataHolder>(condition);
        if (dataHolder != null)
        {
          TValue value = (TValue) dataHolder._data;
          exist = true;
          dataHolder._used = true;
          if (recycle)
            InterStorage._holders.Remove(dataHolder);
          return value;
        }
      }
      catch (Exception ex)
      {
        exist = false;
        Tutor.Foundation.Util.Logger.CommonLogger.Warn(Logger.Formatter4, (object) string.Format("InterStorage receipt is {0}", (object) receipt), (object) ex.Message, (object) ex.StackTrace, (object) ex.InnerException?.Message);
      }
      finally
      {
        InterStorage._lock.Set();
      }
      return default (TValue);
    }

    public static void Erase(long receipt)
    {
      try
      {
        InterStorage._lock.WaitOne();
        InterStorage.DataHolder holder;
        // Loops until no match remains, so every holder sharing the receipt is removed, not just
        // the first. An unknown receipt does nothing.
        while ((holder = InterStorage._holders.FirstOrDefault<InterStorage.DataHolder>((Func<InterStorage.DataHolder, bool>) (x => x._receipt == receipt))) != null)
          InterStorage._holders.Remove(holder);
      }
      catch (Exception ex)
      {
        Tutor.Foundation.Util.Logger.CommonLogger.Warn(Logger.Formatter4, (object) string.Format("InterStorage receipt is {0}", (object) receipt), (object) ex.Message, (object) ex.StackTrace, (object) ex.InnerException?.Message);
      }
      finally
      {
        InterStorage._lock.Set();
      }
    }

    public static void Recycle()
    {
      try
      {
        InterStorage._lock.WaitOne();
        // Only holders that Get returned with recycle false are flagged as used; holders never
        // read are kept.
        InterStorage._holders.RemoveAll(holder => holder._used);
      }
      catch (Exception ex)
      {
        Tutor.Foundation.Util.Logger.CommonLogger.Warn(Logger.Formatter4, (object) nameof (InterStorage), (object) ex.Message, (object) ex.StackTrace, (object) ex.InnerException?.Message);
      }
      finally
      {
        InterStorage._lock.Set();
      }
    }

    public static void Destroy()
    {
      try
      {
        InterStorage._lock.WaitOne();
        InterStorage.FinalDestroy();
      }
      catch (Exception ex)
      {
        Tutor.Foundation.Util.Logger.CommonLogger.Warn(Logger.Formatter4, (object) nameof (InterStorage), (object) ex.Message, (object) ex.StackTrace, (object) ex.InnerException?.Message);
      }
    }

    /// <summary>
    /// One parked entry; _disposable records at Add time whether the value implements IDisposable.
    /// </summary>
    public class DataHolder
    {
      public long _receipt;
      public object _data;
      public bool _disposable;
      public bool _used;
    }
  }
}
