using UnityEngine;

/// <summary>
/// Shared yield instructions, so coroutines don't allocate one each time they wait.
/// </summary>
public static class YieldCache
{
    public static readonly WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();
    public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();
    public static readonly WaitForSeconds WaitForOneSecond = new WaitForSeconds(1.0f);
}
