/*
 * Groups the controller's Rapid tasks under one localized node, adding one Task child per task in
 * the constructor. Each child subscribes to its task's events, so calling Disconnect on this node
 * releases them.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  public class Rapid : ItemBase
  {
    #region PrivateMembers

        Controller.IRC5.Rapid.Rapid m_Rapid;

    #endregion

    #region Implementation
      
    public Rapid(TpuPropertyGrid grid, Controller.IRC5.Rapid.Rapid rapid) : base(grid)
    {
            m_Rapid = rapid;

        foreach (Controller.IRC5.Rapid.Task task in rapid.Tasks)
      {
        Children.Add(new Task(grid, task));
      }
    }
    
    public override string Name
    {
      get { return GetString(GetType(), "Rapid"); }
    }

      #endregion
  }
}
