/*
 * Handles in-app purchases between the PLPurchase plugin and the game. A singleton is created on
 * first use. It loads product ids from ShopMasterTable, registers itself as the plugin's handler,
 * and counts as initialized once the plugin delivers products. A purchase stores the caller's
 * callback in purchaseCallback and waits while that field is set. The receipt callback posts the
 * receipt to the server and consumes it, but only for known product ids. Either the receipt or the
 * fail path then notifies the caller and clears the field. With no stored callback, results go to
 * ReturnPurchaseCallback, which refreshes the player status on GeneralTop.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GirlsMechPurchase : MonoBehaviour, PLPurchaseHandler {
    /// <summary>
    /// Adopts an existing GameObject named __GirlsMechPurchase__ and its component if present, so a
    /// copy placed in a scene is reused rather than duplicated. Otherwise it creates them. Init
    /// runs when the static reference is first filled, and DontDestroyOnLoad keeps the object
    /// across scene loads.
    /// </summary>
    public static GirlsMechPurchase Instance {
        get{
            if(instance == null){
                GameObject gameObject = GameObject.Find( "__GirlsMechPurchase__" );
                if( gameObject == null ){
                    gameObject = new GameObject();
                }
                gameObject.hideFlags = HideFlags.None;
                gameObject.name = "__GirlsMechPurchase__";
                
                instance = gameObject.GetComponent<GirlsMechPurchase>();
                if( instance == null ){
                    instance = gameObject.AddComponent<GirlsMechPurchase>();
                }
    
                instance.Init();
                DontDestroyOnLoad( gameObject );
            }
            return instance;
        }
    }

    private static GirlsMechPurchase instance = null;

    private string[] productIds;
    /// <summary>
    /// Keyed by product_id, holding each entry's shop master id; OnShopReceipt checks membership
    /// here to decide whether a receipt is reported to the server.
    /// </summary>
    private Dictionary<string, ProductInfo> productInfos;

    private class ProductInfo {
        public int id;

        public ProductInfo(int _id){
            this.id = _id;
        }
    }

    public string[] ProductIds{
        get{
            return productIds;
        }
    }
    public string GooglePlayPublicKey {
        get {
            string publicKey = string.Empty;
            publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
            return publicKey;
        }
    }
    public bool Initialized{
        get {
            return this.initialized;
        }
    }
    /// <summary>
    /// Set true by OnShopReceiveProducts, or by Init when PLPurchase.Create throws, so WaitInit
    /// also ends when plugin setup fails.
    /// </summary>
    private bool initialized;

    private void Init(){
        // Prevents rebuilding the product tables once initialization has been reported.
        if(this.initialized){
            return;
        }
        
        List<string> ids = new List<string>();
        Dictionary<string, ProductInfo> infos = new Dictionary<string, ProductInfo>();
        
        ShopMaster[] shopMasters = ShopMasterTable.GetShopMasters();
        foreach(ShopMaster master in shopMasters){
            ids.Add( master.product_id );
            
            // Dictionary.Add throws on a repeated product_id, which would abort Init before the
            // plugin is created.
            infos.Add( master.product_id, new ProductInfo(master.shop_master_id) );
        }
        this.productIds = ids.ToArray();
        this.productInfos = infos;
        
        UnityEngine.Debug.Log("GirlsMechPurchase Init End");

        try {
            // Registers this object as the plugin's handler; initialized stays false until the
            // plugin calls OnShopReceiveProducts.
            PLPurchase.Create( this );
        } catch (Exception e) {
            UnityEngine.Debug.LogException(e);
            this.initialized = true;
            return;
        }
    }

    private IEnumerator waitInitialized(){
        // Yields once per frame until initialized flips, so a caller yielding on WaitInit resumes
        // only after products arrive or setup fails.
        while(!this.initialized){
            yield return true;
        }
        UnityEngine.Debug.Log("GirlsMechPurchase WaitInit End");
    }
    public UnityEngine.YieldInstruction WaitInit(){
        return this.StartCoroutine( waitInitialized() );
    }

    public void OnShopReceiveProducts(PLPurchaseProduct[] products)
    {
        // Initialization counts as done even for a null or empty product list; those cases are
        // only logged.
        this.initialized = true;

        if (products == null){
            UnityEngine.Debug.LogWarning("products == null");
            return;
        }
        if( products.Length == 0 ){
            UnityEngine.Debug.Log("products.Length == 0");
        }
        UnityEngine.Debug.Log("finish initialize");
    }
    public delegate void PurchaseCallback(bool succese, string productID);
    /// <summary>
    /// Called with a completed purchase. For a known product id, PaymentReport notifies and clears
    /// the callback itself. An unknown id is reported as success with no server report or consume.
    /// Clearing purchaseCallback at the end also ends the waiting purchase coroutine.
    /// </summary>
    public IEnumerator OnShopReceipt(string receipt, string productId, object purchaseHandle)
    {
        UnityEngine.Debug.Log("Successed!! receipt = " + receipt);
        UnityEngine.Debug.Log("productId = " + productId);
        
        if(purchaseCallback == null){
            //コールバックがなければエージェント内にいる
            GameObject root = GameObject.Find("UI Root (2D)").gameObject;
            root.transform.Find("LoadingIndicator").gameObject.SetActive(true);
        }
        
        if( this.productInfos.ContainsKey(productId) ){
            UnityEngine.Debug.Log("PaymentReport Start");
            yield return this.StartCoroutine( PaymentReport(receipt, productId, purchaseHandle) );
        }else{
            //課金ID違い
            if(this.purchaseCallback != null){
                this.purchaseCallback(true, productId);
            }else{
                UnityEngine.Debug.Log("not purchaseCallback");
                ReturnPurchaseCallback(true, productId);
            }
        }
        this.purchaseCallback = null;
    }

    public void OnShopConsumeSuccesed(string json)
    {
        UnityEngine.Debug.Log("ConsumeSuccesed!! = " + json);
    }

    public void OnShopConsumeFailed(string error)
    {
        UnityEngine.Debug.Log("ConsumeFailed!! = " + error);
    }

    /// <summary>
    /// Reports failure with a null product id; ReturnPurchaseCallback ignores failures, so without
    /// a stored callback nothing else happens.
    /// </summary>
    private void shopFailCallback(){
        
        if(purchaseCallback != null){
            this.purchaseCallback(false, null);
        }else{
            UnityEngine.Debug.Log("not purchaseCallback");
            ReturnPurchaseCallback(false, null);
        }
        this.purchaseCallback = null;
    }
    
    public void OnShopFail(string productId)
    {
        UnityEngine.Debug.Log("Failed!! = " + productId);
        this.shopFailCallback();
    }

    /// <summary>
    /// Non-null while a purchase is pending; the receipt and fail paths invoke it and then set it
    /// back to null.
    /// </summary>
    private PurchaseCallback purchaseCallback;
    /// <summary>
    /// Waits until a receipt or fail callback clears purchaseCallback. With a null callback, the
    /// loop ends right after the plugin request and the result goes through ReturnPurchaseCallback.
    /// </summary>
    private IEnumerator purchase(string productId, PurchaseCallback callback){
        
        this.purchaseCallback = callback;
        PLPurchase.Instance.Purchase( productId );
        while(this.purchaseCallback != null){
            yield return true;
        }
    }
    public UnityEngine.YieldInstruction Purchase(string productId, PurchaseCallback callback){
        return this.StartCoroutine( purchase(productId, callback) );
    }

    /// <summary>
    /// Forwards to the plugin; PaymentReport calls this once the server has answered for a known
    /// product.
    /// </summary>
    public void Consume(string receipt, object purchaseHandle){

        PLPurchase.Instance.Consume( receipt, purchaseHandle );
    }

    public PLPurchaseProduct GetProductDetail(string productId){

		return PLPurchase.Instance.GetProductDetail( productId );
    }

    /// <summary>
    /// Posts the receipt to the CoinPurchase API and polls each frame until the response callback
    /// runs. The response content is not inspected, so any reply leads to consuming the purchase
    /// and reporting success.
    /// </summary>
    public IEnumerator PaymentReport(string receipt, string productId, object purchaseHandle){
        bool communicating = true;

        Dictionary<string, object> pars = new Dictionary<string, object>{
            {"receipt", receipt}
        };
        ApiConnector.getInstance().Post("CoinPurchase", pars, response => {
            communicating = false;
        });

        //Response Wait
        while (communicating) {
            yield return true;
        }

        UnityEngine.Debug.Log("Success");
        Instance.Consume( receipt, purchaseHandle );
        if(this.purchaseCallback != null){
            UnityEngine.Debug.Log("Callback");
            this.purchaseCallback(true, productId);
        }else{
            UnityEngine.Debug.Log("復帰処理");
            this.ReturnPurchaseCallback(true, productId);
        }
        this.purchaseCallback = null;
    }

    /// <summary>
    /// Fallback when no caller callback is stored. On success, and only if GeneralTop.Instance
    /// exists, it removes the cached PlayerStatus and asks GeneralTop to refresh. Failures do
    /// nothing.
    /// </summary>
    private void ReturnPurchaseCallback(bool success, string productID){
        if(!success){
            return;
        }
        
        GeneralTop general = GeneralTop.Instance;
        if(general != null){
            new PlayerStatus(false).RemoveCache();
            general.RefreshStatus();
        }
    }
}
