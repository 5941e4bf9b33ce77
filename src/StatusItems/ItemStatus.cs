using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
    /// <summary>
    /// Order of the values is Error, Warning, Ok, running from most to least severe.
    /// </summary>
    public enum ItemStatus : short
    {
        Error               = 0x0001,
        Warning             = 0x0002,
        Ok                  = 0x0003,
    }
}
