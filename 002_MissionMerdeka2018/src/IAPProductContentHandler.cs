/*
 * Abstract hook through which IAPManager grants content for validated purchases.
 */
using UnityEngine;

public abstract class IAPProductContentHandler : MonoBehaviour {

    public abstract bool IsSoldOut(IAPProductInfo productInfo);
    
    public abstract void ProvideProductContent(IAPProductInfo productInfo);
}
