using UnityEngine;

/// <summary>
/// Base of the store backends. The live one is set on Awake, so that it is there for every Start.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour
{
    public ProductInfo[] m_products;

    public static InAppPurchaseManager Get
    {
        get { return s_instance; }
    }

    protected virtual void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private static InAppPurchaseManager s_instance;
}
