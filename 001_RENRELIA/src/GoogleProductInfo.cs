/*
 * Holds one product's details as public string fields, delivered in lists to
 * RENRELIAGoogleProductInfoCB callbacks.
 */
using EVDANO.Renrelia;

/// <summary>
/// RENRELIA google product
/// </summary>
public class GoogleProductInfo {

  public string mProductId;
  public string mType;
  public string mPrice;
  public string mTitle;
  public string mDescription;
  public string mCurrencyCode;
  public string mPriceAmountMicro;

}
