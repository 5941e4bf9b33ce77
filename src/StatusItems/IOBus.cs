/*
 * Reports one I/O bus as a status item in the diagnosis tree. CheckItemState reads the bus's
 * physical state, maps it to Ok, Warning or Error, and stores a localized message in Text for
 * display. IOSystem creates one of these for each bus it lists.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  internal class IOBus : ItemBase
  {
    #region PrivateMembers

    List<ITpuPropertyItem> m_lstChildren;
    Controller.IRC5.IOSystem.Bus m_Bus;

    #endregion

    #region Implementation

    protected Controller.IRC5.IOSystem.Bus Bus
    {
      get { return m_Bus; }
    }

    public IOBus(TpuPropertyGrid grid, Controller.IRC5.IOSystem.Bus bus) : base(grid)
    {
      m_lstChildren = new List<ITpuPropertyItem>();
      m_Bus = bus;
    }

    public override string Name
    {
      get { return Bus.Name; }
    }
    
    /// <summary>
    /// Only Active counts as Ok. WrongActivationState and NotConnected give Warning, and every
    /// other state gives Error. Text is rewritten on every check, Active included.
    /// </summary>
    protected override ItemStatus CheckItemState()
    {
      Controller.IRC5.IOSystem.RobIOBusPhysicalState physicalState = Bus.PhysicalState;
      ItemStatus newItemStatus;

      switch (physicalState)
      {
        case Controller.IRC5.IOSystem.RobIOBusPhysicalState.Active:
          newItemStatus = ItemStatus.Ok;
          break;
        case Controller.IRC5.IOSystem.RobIOBusPhysicalState.WrongActivationState:
        case Controller.IRC5.IOSystem.RobIOBusPhysicalState.NotConnected:
          newItemStatus = ItemStatus.Warning;
          break;
        default:
          newItemStatus = ItemStatus.Error;
          break;
      }

      Text = GetStateMessage(GetString(GetType(), "IOBus"), Name, 
          Controller.IRC5.IOSystem.RobIOBusPhysicalState.Active, physicalState);

      return newItemStatus;
    }

    #endregion
  }
}
