/*
 * Sets Unity's global transparency sort to order objects along the z axis, so 2D sprites draw in
 * depth order.
 */
using UnityEngine;

/**用于解决Unity渲染是3D空间顺序渲染的问题，当使用了2DTileMap模块时得设置输出总线和深度*/
public class TransparencySortGraphicsHelper
{
    static TransparencySortGraphicsHelper()
    {
        OnLoad();
    }

    /// <summary>
    /// Unity calls this once at startup, after the first scene loads.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void OnLoad()
    {
        UnityEngine.Rendering.GraphicsSettings.transparencySortMode = TransparencySortMode.CustomAxis;
        UnityEngine.Rendering.GraphicsSettings.transparencySortAxis = new Vector3(0.0f, 0.0f, 1.0f);//以z轴作为渲染深度
    }
}
