using UnityEngine;

/// <summary>
/// Fixes the fill type to Tiled; everything else comes from the sliced sprite.
/// </summary>
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    /// <summary>
    /// UITiledSprite uses the Tiled fill type.
    /// </summary>

    public override Type type { get { return Type.Tiled; } }
}
