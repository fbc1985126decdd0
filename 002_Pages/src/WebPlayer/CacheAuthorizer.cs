/*
 * Holds the product, domain, size, expiration and signature of a cache authorization and exposes
 * them read-only. IsValid reports the valid_ flag, and setup returns early when that flag is
 * already set or the fields are incomplete.
 */
using System.Security.Cryptography;
using BestHTTP;
using UnityEngine;

namespace WebPlayer
{
    public sealed class CacheAuthorizer
    {
        string product_ = string.Empty;
        long size_;
        int expiration_;
        string domain_ = string.Empty;
        string signature_ = string.Empty;

        bool valid_;
        /// <summary>
        /// The parameterless form leaves the strings empty and the size zero, which setup treats as
        /// incomplete.
        /// </summary>
        public CacheAuthorizer() { }
        public CacheAuthorizer(string product, string domain, long size, int expiration, string signature)
        {
            product_ = product;
            size_ = size;
            expiration_ = expiration;
            domain_ = domain;
            signature_ = signature;
        }
        public void setup()
        {
            if(IsValid)
            {
                return;
            }
            // Incomplete means product, domain or signature equals string.Empty, or size is zero
            // or negative; expiration is not checked.
            if (string.Empty == product_ || 0 >= size_ || string.Empty == domain_ || string.Empty == signature_)
            {
                return;
            }
        }

        public bool IsValid { get { return valid_; } }
        public string Product { get { return product_; } }
        public long Size { get { return size_; } }
        public string Domain { get { return domain_; } }
        public int Expiration { get { return expiration_; } }
    }
}
