/*
 * Wraps a plain Action so it can be run through the IActionable interface.
 */
using System;



namespace Tutor.Foundation.ThreadManager.Interface

{

  public class ActionableWorkItem : IActionable

  {

    private readonly Action _workItem;

    public ActionableWorkItem(Action workitem) { this._workItem = workitem; }

    public void Run() { this._workItem(); }

  }

}
