/*
 * Manages a page with one pincode unit, built up front rather than through a factory and set as
 * the starting unit; its completion and errors go straight to the base notifications, and Leave
 * does nothing.
 */
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Logic.UnitManager;
using Tutor.Student.Logic.Unit;

namespace Tutor.Student.Logic.UnitManager
{
    public class PincodePageUnitManager : BaseUnitManager
    {
        public PincodePageUnitManager()
        {
            LogicUnits[UnitId.PincodeUnit] = new PincodeUnit()
            {
                ErrorHandler = NotifyError,
                CompleteHandler = NotifyCompleted,
            };
            LogicUnitIndex = UnitId.PincodeUnit;
        }

        public override void Leave(object args)
        {

        }
    }
}
