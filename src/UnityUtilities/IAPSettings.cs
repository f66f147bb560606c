using System;
using UnityUtilities.Models;

namespace UnityUtilities
{
    /// <summary>
    /// The products IAPManager registers with the store, and the store's receipt settings.
    /// </summary>
    [Serializable]
    public class IAPSettings
    {
        public bool SandboxEnabled;
        public string GooglePublicKey;
        public MarketProduct[] Products = new MarketProduct[0];
    }
}
