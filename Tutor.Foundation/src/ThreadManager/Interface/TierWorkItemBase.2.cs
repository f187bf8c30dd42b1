/*
 * Base class for prioritized work items whose identity is their token rather than the instance.
 * The queue manager reads Token, Tier and PendingTime to find duplicates and order work. Run and
 * Cancel each invoke the subclass hook, then the internal callback, then the public event, in that
 * order.
 */
using Environment = System.Environment;

using System.Diagnostics.CodeAnalysis;

using System;



namespace Tutor.Foundation.ThreadManager.Interface

{

  public abstract class TierWorkItemBase : IActionable, ICancellable

  {

    /// <summary>
    /// Work items start at Tier.Third unless the caller sets another tier.
    /// </summary>
    public Tier Tier { get; set; } = Tier.Third;



    protected TierWorkItemBase(object token)

    {

      this.Token = token;

    }



    internal object Token { get; }



    internal DateTime ExecutingTime { get; private set; }



    internal long PendingTime { get; set; }



    public delegate void PostActionDelegate();

    /// <summary>
    /// Both events start with an empty handler, so raising them with no subscribers does not throw.
    /// </summary>
    public event PostActionDelegate PostRun = () => { };

    public event PostActionDelegate PostCancel = () => { };



    internal Action InternalPostRun { get; set; }



    internal Action InternalPostCancel { get; set; }



    public void Run()

    {

      // Stamped before DoWork, so it marks when execution began, not when it ended.
      this.ExecutingTime = DateTime.Now;

      try

      {

        this.DoWork();

      }

      finally

      {

        // Inside finally, so the internal callback and PostRun fire even when DoWork throws.
        InternalPostRun();

        PostRun();

      }

    }



    public void Cancel()

    {

      try

      {

        this.DoCancel();

      }

      finally

      {

        InternalPostCancel();

        PostCancel();

      }

    }



    protected internal abstract void DoWork();



    protected internal abstract void DoCancel();



    public override bool Equals(Object obj)

    {

      TierWorkItemBase otherWorkItem = obj as TierWorkItemBase;

      // Two items with the same token compare equal, so queues treat them as the same work even
      // when their tiers differ.
      return otherWorkItem == null ? false : this.Token.Equals(otherWorkItem.Token);

    }



    [SuppressMessage("Microsoft.Usage", "CA2303:Do not hard code Type parameters in a call to an externally provided IComparable<T>, externally provided IComparable or externally provided ISerializable implementation", Justification = "<Pending>")]

    public override int GetHashCode()

    {

      return Token.GetHashCode();

    }

  }

}
