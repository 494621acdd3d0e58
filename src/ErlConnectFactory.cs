using UnityEngine;

/// <summary>
/// The component ConnectManager.init puts on GameMainObj: each frame it hands what the
/// connections received to the main thread (connect callbacks, replies, pushes, time-outs).
/// </summary>
public class ErlConnectFactory : MonoBehaviour
{
    void Update()
    {
        ConnectManager.manager().update();
    }
}
