using System;
using UnityEngine;

/// <summary>
/// A product on sale, and the IAPHandler method that processes it.
/// </summary>
[Serializable]
public class ProductInfo
{
    [SerializeField]
    private string m_id;

    public string m_handlerMethod;

    public string ID
    {
        get { return m_id; }
        set { m_id = value; }
    }
}
