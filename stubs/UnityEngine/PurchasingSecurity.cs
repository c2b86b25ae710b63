// Stand-in for Unity IAP's UnityEngine.Purchasing.Security (billing stand-in: holds no keys; only the receipts this stand-in store issued for a purchase a test marked paid are valid).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    class IssuedReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
    }

    public class CrossPlatformValidator
    {
        // Receipt text -> what the stand-in store issued it for.
        static readonly Dictionary<string, IssuedReceipt> issued = new Dictionary<string, IssuedReceipt>();

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        // Called by the stand-in store when a purchase that a test marked paid goes through.
        internal static void Issue(Product product)
        {
            issued[product.receipt] = new IssuedReceipt { transactionID = product.transactionID, productID = product.definition.storeSpecificId, purchaseDate = DateTime.UtcNow };
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt == null || !issued.TryGetValue(unityIAPReceipt, out IssuedReceipt receipt))
                throw new IAPSecurityException("Receipt not issued by the billing stand-in.");
            return new IPurchaseReceipt[] { receipt };
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
