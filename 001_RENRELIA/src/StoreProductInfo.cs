using EVDANO.Renrelia;

/** @cond 사용안하는 API는 API문서에 표시하지 않음 */

/// <summary>
/// RENRELIA store product.
/// </summary>
public class StoreProductInfo {

  /// <summary>
  /// Plain data holder; every field, price included, is kept as a string.
  /// </summary>
  public string mProductIdentifier;
  public string mPriceLocale;
  public string mPrice;
  public string mlocalizedDescription;
  public string mlocalizedTitle;
  public string mCurrencyCode;
  public string mCurrencyIsoCode;

}
/** @endcond */
