using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface representing a custom in-app purchase.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier of the in-app purchase.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the in-app purchase.
        /// </summary>
        /// <param name="resolution">The developer resolution of the purchase.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
