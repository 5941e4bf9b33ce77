/*
 * Groups the controller's mechanical units under one localized Motion node, adding a
 * MechanicalUnit child for each unit once, in the constructor. With no check of its own, its
 * status is the worst of its children.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  public class Motion : ItemBase
  {
    #region PrivateMembers

    Controller.IRC5.Motion.Motion m_Motion;

    #endregion

    #region Implementation

    public Motion(TpuPropertyGrid grid, Controller.IRC5.Motion.Motion motion) : base(grid)
    {
      m_Motion = motion;

      foreach (Controller.IRC5.Motion.MechanicalUnit mechanicalUnit in motion.MechanicalUnits)
      {
        Children.Add(new MechanicalUnit(grid, mechanicalUnit));
      }
    }

    public override string Name
    {
      get { return GetString(GetType(), "Motion"); }
    }
    
    #endregion
  }
}
