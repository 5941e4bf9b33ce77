/*
 * Reports one mechanical unit as a tree status item, graded from the unit's Status on each
 * CheckItemState call. Motion creates one of these for each unit it lists.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  internal class MechanicalUnit : ItemBase
  {
    #region PrivateMembers

    Controller.IRC5.Motion.MechanicalUnit _unit;

    #endregion

    #region Implementation

    protected Controller.IRC5.Motion.MechanicalUnit Unit
    {
      get { return _unit; }
    }

    public MechanicalUnit(TpuPropertyGrid grid, Controller.IRC5.Motion.MechanicalUnit unit) : base(grid)
    {
      _unit = unit;
    }

    public override string Name
    {
        get { return Unit.Name; }
    }
    
    protected override ItemStatus CheckItemState()
    {
      // Text is set before the switch so that every outcome carries the current message.
      Controller.IRC5.Motion.RobMechUnitStatus unitStatus = Unit.Status;
      Text = GetStateMessage(GetString(GetType(), "MechanicalUnit"), Name, 
          Controller.IRC5.Motion.RobMechUnitStatus.Active, unitStatus);

      // Active is the only Ok state and the four listed states are Error. Any status not listed
      // here reaches the final return and is only a Warning.
      switch (unitStatus)
      {
          case Controller.IRC5.Motion.RobMechUnitStatus.Active:
              return ItemStatus.Ok;
          case Controller.IRC5.Motion.RobMechUnitStatus.UnManaged:
          case Controller.IRC5.Motion.RobMechUnitStatus.Deactivated:
          case Controller.IRC5.Motion.RobMechUnitStatus.NotWorking:
          case Controller.IRC5.Motion.RobMechUnitStatus.Undefined:
              return ItemStatus.Error;
      }
      return ItemStatus.Warning;
    }

    #endregion
  }
}
