/*
 * Forms the root of the diagnosis tree for one controller, with fixed children in the order Rapid,
 * Motion, IOSystem. Unlike the other items, it works out its status live in the Status getter from
 * the controller state flags and sets Text there as a side effect. The subtree's aggregated status
 * can then pull that result down.
 */
using System.Text;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  public class Robot : ItemBase
  {
    #region PrivateMembers

    Controller.IRC5.Controller m_Controller;

    #endregion

    #region Implementation

    protected Controller.IRC5.Controller Controller
    {
      get { return m_Controller; }
    }

    public Robot(TpuPropertyGrid grid, Controller.IRC5.Controller controller) : base(grid)
    {
      m_Controller = controller;
      Children.Add(new Rapid(grid, controller.Rapid));
      Children.Add(new Motion(grid, controller.Motion));
      Children.Add(new IOSystem(grid, controller.IOSystem));
    }

    public override string Name
    {
      get { return GetString(GetType(), "Robot"); }
    }

    public override ItemStatus Status
    {
      get 
      {
        ItemStatus robotStatus = ItemStatus.Ok;
        Controller.IRC5.ControllerState controllerState = Controller.State;

        // Error needs every bit of EstopMask to be set. SysFail is only tested when that check
        // fails, so an emergency stop hides a system failure.
        if ((controllerState & DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.EstopMask)
            == DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.EstopMask)
        {
          robotStatus = ItemStatus.Error;
        }
        else if ((controllerState & DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.SysFail)
            == DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.SysFail)
        {
          robotStatus = ItemStatus.Warning;
        }
        else
        {
          robotStatus = ItemStatus.Ok;
        }

        switch (robotStatus)
        {
          case ItemStatus.Ok:
            Text = string.Empty;
            break;
          default:
            // Only a state exactly equal to CSGEstop gets the dedicated message. Any other non-Ok
            // state, including one carrying extra flags, is shown by its localized enum text.
            if (controllerState == DRAVEVIO.Robotics.Paint.Controller.IRC5.ControllerState.CSGEstop)
            {
              Text = GetString(GetType(), "EmyStopNotAcknowledged");
            }
            else
            {
              Text = Resources.ResourceManager.Instance.LoadResources(typeof(Controller.IRC5.ControllerState)).GetString(controllerState);
            }
            break;
        }

        // Takes the lesser of the two, which is the worse one, since the enum runs
        // Error < Warning < Ok; the subtree status can lower this rating but never raise it.
        ItemStatus currentItemState = base.Status;
        if (robotStatus > currentItemState)
          robotStatus = currentItemState;
        return robotStatus;
      }
    }

    #endregion
  }
}
