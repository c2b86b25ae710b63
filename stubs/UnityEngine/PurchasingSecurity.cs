// Stand-in for Unity IAP's UnityEngine.Purchasing.Security (billing stand-in: holds no keys, and no receipt is valid).
using System;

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

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No receipt can be validated by the billing stand-in.");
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
