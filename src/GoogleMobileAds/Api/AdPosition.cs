using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an ad position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Numbered by declaration order: Top is 0 and BottomRight is 5.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
