using System;

namespace DotSpatial.Controls
{
    /// <summary>
    /// What a map function takes; activating one deactivates the others that share a flag with it.
    /// </summary>
    [Flags]
    public enum YieldStyles
    {
        LeftButton = 1,
        RightButton = 2,
        Keyboard = 4
    }
}
