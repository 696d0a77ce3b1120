namespace EVRILIO.CacheData
{
    /// <summary>The key prefixes of the cached data.</summary>
    public static class CacheTypeHead
    {
        /// <summary>A lookup type's values, under this prefix and the type code.</summary>
        public const string LookupType = "LookupType_";
        /// <summary>The car brands.</summary>
        public const string BrandInfo = "BrandInfo";
        /// <summary>A signed-in user's [name, IP, last time, organisation], under this prefix and the user key.</summary>
        public const string OnLineUserList = "OnLineUserList_";
    }
}
