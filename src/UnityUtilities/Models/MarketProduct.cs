using System;
using UnityEngine.Purchasing;

namespace UnityUtilities.Models
{
    /// <summary>
    /// A product as sold: its own id and its id in each store.
    /// </summary>
    [Serializable]
    public class MarketProduct
    {
        public string Id;
        public string GooglePlayProductId;
        public string IosStoreProductId;
        public string WindowsStoreProductId;
        public ProductType Type;
    }
}
