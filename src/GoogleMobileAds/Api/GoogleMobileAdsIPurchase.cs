using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
  // Interface to receieve customized callbacks for purchase events.
  public interface ICustomInAppPurchaseProcessor {
    // Called by the Mobile Ads SDK if a purchase is triggered from an iiGame.
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }

  // Interface to receieve customized callbacks for purchase events.
  public interface IDefaultInAppPurchaseProcessor {
    // Called by the Mobile Ads SDK if a purchase is triggered from an iiGame.
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
    // Check if the SKU is a valid purchase.
    bool IsValidPurchase(string sku);
    /// <summary>
    /// A read-only property, so a processor supplies the key itself.
    /// </summary>
    string AndroidPublicKey { get; }
  }

  // Helper for callers to record whether they successfully processed a non-consumable product.
  public interface ICustomInAppPurchase {
    // The product id
    string ProductId { get; }
    // Records whether the product resolution was successful or not.
    void RecordResolution(PurchaseResolutionType resolution);
  }

  // Helper for callers to successfully finalize a non-consumable product.
  public interface IInAppPurchaseResult {
    // The product id
    string ProductId { get; }
    // Finalizes a SUCCESSFUL purchase for a non-consumable.
    void FinishPurchase();
  }

  // The resolution enum for whether the product was processed or not.
  public enum PurchaseResolutionType {
    /// <summary>
    /// Failure is 0, so a default value reads as Failure. The other values follow it in order, so
    /// reordering them changes their numbers.
    /// </summary>
    Failure = 0,
    Success,
    Cancelled,
    InvalidProduct,
  }
}
