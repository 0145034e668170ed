using System.Collections;
using UnityEngine; 

[AddComponentMenu("Core/Garbage Collector")]
public class GarbageCollector : MonoBehaviour
{ 
    #region Unity overrides

    void Awake()
    {
        // Pad the internal pool - 1024 x 1024 byte strings
        object[] dummy = new object[1024];
        for (int i = 0; i < 1024; ++i)
        {
            // The array goes out of scope when Awake returns. Only the heap growth from allocating
            // it remains.
            dummy[i] = new byte[1024];
        }
    }


    IEnumerator Start() 
    {
        // m_frequency is read once here, so changing it after Start has no effect.
        WaitForSeconds waitForFrequency = new WaitForSeconds(m_frequency);

        while (true)
        {
            // Sit around for a bit
            yield return waitForFrequency;

            // Wait for renderer not to be using any resources (meshes in particular)
            yield return YieldCache.WaitForFixedUpdate;
            yield return YieldCache.WaitForEndOfFrame;
            yield return YieldCache.WaitForEndOfFrame;

            // Collects only generation 0.
            System.GC.Collect(0);
        }
    }

    #endregion

    public float m_frequency = 1.0f;
}
