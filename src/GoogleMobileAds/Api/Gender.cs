using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so a default-valued Gender reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
