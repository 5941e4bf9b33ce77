/*
 * Groups a controller's I/O buses under one localized node, creating one IOBus child per bus once,
 * in the constructor. It adds no check of its own, so its status is the worst of its children.
 */
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  public class IOSystem : ItemBase
  {
    Controller.IRC5.IOSystem.IOSystem m_ioSystem;

    public IOSystem(TpuPropertyGrid grid, Controller.IRC5.IOSystem.IOSystem ioSystem) : base(grid)
    {
      m_ioSystem = ioSystem;

      foreach (Controller.IRC5.IOSystem.Bus bus in ioSystem.Buses)
      {
        Children.Add(new IOBus(grid, bus));
      }
    }

    public override string Name
    {
      get { return GetString(GetType(), "IOSystem"); }
    }
  }
}
