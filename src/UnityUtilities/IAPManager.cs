/*
 * Wraps Unity IAP's store listener behind four delegate fields. Initialize makes a fresh Instance,
 * registers each product of the settings under its own id with its Google Play, App Store and
 * Windows Store ids, and starts UnityPurchasing with that instance as listener. The store answers
 * through the explicit IStoreListener methods, which keep the controller and forward to whichever
 * delegates are set. Purchase and GetProducts depend on that controller.
 */
using System;
using UnityEngine.Purchasing;
using UnityUtilities.Models;

namespace UnityUtilities
{
    /// <summary>
    /// Unity IAP behind plain callbacks: Initialize registers the settings' products with the
    /// store, OnGotProduct reports that the store listed them and OnPurchasingDisabled that it
    /// could not start; each purchase ends in OnProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public class IAPManager : IStoreListener
    {
        #region Variables

        /// <summary>
        /// These can be set only once Initialize has made Instance, and a null delegate is skipped.
        /// </summary>
        public Action OnGotProduct;
        public Action OnPurchasingDisabled;
        public Action<PurchaseEventArgs> OnProcessPurchase;
        public Action<Product, PurchaseFailureReason> OnPurchaseFailed;

        private IStoreController _controller;

        private IAPManager() { }

        #endregion

        #region Properties

        public static IAPManager Instance { get; private set; }

        #endregion

        #region API

        public static void Initialize(IAPSettings settings)
        {
            // Each call replaces Instance with a new object that has no handlers, so they must be
            // attached again afterwards.
            Instance = new IAPManager();

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (MarketProduct product in settings.Products)
            {
                IDs ids = new IDs();
                ids.Add(product.GooglePlayProductId, GooglePlay.Name);
                ids.Add(product.IosStoreProductId, AppleAppStore.Name);
                ids.Add(product.WindowsStoreProductId, WindowsStore.Name);
                builder.AddProduct(product.Id, product.Type, ids);
            }
            UnityPurchasing.Initialize(Instance, builder);
        }

        /// <summary>
        /// Null until the store has listed the products.
        /// </summary>
        public Product[] GetProducts()
        {
            return _controller != null ? _controller.products.all : null;
        }

        public void Purchase(string productId, string payload)
        {
            // Before the store has initialized, the purchase is dropped without any callback.
            if (_controller != null)
            {
                _controller.InitiatePurchase(productId, payload);
            }
        }

        #endregion

        #region IStoreListener

        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Kept for Purchase and GetProducts; the extensions are not kept.
            _controller = controller;

            if (OnGotProduct != null)
                OnGotProduct();
        }

        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debugger.Error("IAPManager initialize failed: " + error);

            if (OnPurchasingDisabled != null)
                OnPurchasingDisabled();
        }

        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            if (OnProcessPurchase != null)
                OnProcessPurchase(e);

            // Complete tells Unity IAP the purchase is finished, so it is not delivered again, and
            // the handler must grant it during its call.
            return PurchaseProcessingResult.Complete;
        }

        void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            if (OnPurchaseFailed != null)
                OnPurchaseFailed(product, reason);
        }

        #endregion
    }
}
