using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.TPU.Controls;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
    /// <summary>
    /// Order of the values is Error, Warning, Ok, running from most to least severe.
    /// </summary>
    public enum ItemStatus : short
    {
        /// <summary>
        /// Status is wrong, cannot be avoided
        /// </summary>
        Error               = 0x0001,

        /// <summary>
        /// Status is something wrong, but it can be normal; 
        /// needs user attention.
        /// </summary>
        Warning             = 0x0002,

        /// <summary>
        /// Status is correct, need no attention
        /// </summary>
        Ok                  = 0x0003,
    }
}
