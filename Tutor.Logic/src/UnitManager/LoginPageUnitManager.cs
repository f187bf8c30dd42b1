/*
 * Registers a single LoginUnit wired to the manager's NotifyError and NotifyCompleted handlers,
 * makes it the current unit, and does nothing on Leave.
 */
using Tutor.Logic.Message;
using Tutor.Logic.Unit;

namespace Tutor.Logic.UnitManager
{
  public class LoginPageUnitManager : BaseUnitManager
  {
    public LoginPageUnitManager()
    {
      LogicUnits[UnitId.LoginUnit] = new LoginUnit {ErrorHandler = NotifyError, CompleteHandler = NotifyCompleted};

      LogicUnitIndex = UnitId.LoginUnit;
    }

    public override void Leave(object args)
    {
    }
  }
}
