/*
 * Tracks one Rapid task's execution state through its ExecutionStateChanged event. On each change
 * it caches the state and message and asks the grid to redraw, and CheckItemState then grades the
 * cached state. Disconnect drops the event subscription.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  public class Task : ItemBase
  {
    #region PrivateMembers

    Controller.IRC5.Rapid.ExecutionState m_State;
    Controller.IRC5.Rapid.Task m_Task;
    #endregion

    #region Implementation

    protected Controller.IRC5.Rapid.Task RapidTask
    {
      get { return m_Task; }
    }

    public Task(TpuPropertyGrid grid, Controller.IRC5.Rapid.Task task) : base(grid)
    {
      m_Task = task;
      m_Task.ExecutionStateChanged += m_Task_ExecutionStateChanged;
      // Runs the handler once by hand so that m_State and Text hold valid values before the first
      // event arrives.
      m_Task_ExecutionStateChanged(m_Task, m_Task.ExecutionState);
    }

    void m_Task_ExecutionStateChanged(Controller.IRC5.Rapid.Task sender, Controller.IRC5.Rapid.ExecutionState value)
    {
      m_State = value;
      Text = GetStateMessage(GetString(GetType(), "Task"), Name,
          Controller.IRC5.Rapid.ExecutionState.Running, m_State);

      Grid.TpuInvalidate();
    }

    public override string Name
    {
      get { return RapidTask.Name; }
    }

    protected override ItemStatus CheckItemState()
    {
      if (m_State == Controller.IRC5.Rapid.ExecutionState.Running)
        return ItemStatus.Ok;
      // Relies on the enum order: states at or above Ready, other than Running, give Warning, and
      // those below Ready give Error.
      if (m_State >= Controller.IRC5.Rapid.ExecutionState.Ready)
      {
        return ItemStatus.Warning;
      }
      return ItemStatus.Error;
    }

    public override void Disconnect()
    {
      base.Disconnect();

      if (m_Task != null)
      {
        m_Task.ExecutionStateChanged -= m_Task_ExecutionStateChanged;
        m_Task = null;
      }
    }

    #endregion
  }
}
