using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An interface for triggering custom in-app purchase flows.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the given custom in-app purchase.
        /// </summary>
        /// <param name="purchase">The in-app purchase to process.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// An interface for processing default in-app purchase flows.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the completed in-app purchase.
        /// </summary>
        /// <param name="result">Result of the completed in-app purchase.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// This method returns true if the given sku is a valid purchase option.
        /// </summary>
        /// 
        /// <remarks>
        /// An app can override the default purchase flow and process in-apps directly (without the ad needing to open).
        /// </remarks>
        ///
        /// <returns><c>true</c> if the given sku is a valid purchase option.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Used when the plugin needs the base 64 encoded public key to process an android in-app purchase.
        /// From Google google in-app setup instructions:
        /// "Reading your public key from Android code is error prone, so we recommend obfuscating your key
        /// by splitting it into pieces and reassembling in code, or by storing it on your server and retrieving it
        /// at runtime."
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
