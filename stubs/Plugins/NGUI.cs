// Small working replacement for the parts of the NGUI UI kit that the game calls: widgets, sprites
// from atlases (the art itself is a blank placeholder), panels, the grid and the tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIAtlas : UnityEngine.Object
{
    // Sprite names with their pixel sizes.
    public readonly SortedDictionary<string, Vector2> sprites = new SortedDictionary<string, Vector2>(StringComparer.Ordinal);
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Pivot pivot = Pivot.Center;
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }

    public virtual void MakePixelPerfect()
    {
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), s.z);
    }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled }
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
    public virtual Type type => Type.Simple;

    // A simple sprite takes its atlas sprite's pixel size, keeping the sign of x (the facing).
    public override void MakePixelPerfect()
    {
        if (type == Type.Simple && atlas != null && atlas.sprites.TryGetValue(spriteName ?? "", out Vector2 size))
            transform.localScale = new Vector3(transform.localScale.x < 0 ? -size.x : size.x, size.y, 1);
        else
            base.MakePixelPerfect();
    }
}

public class UISlicedSprite : UISprite
{
    public override Type type => Type.Sliced;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public float alpha = 1f;
}

public class UIImageButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;

    // Children in name order, maxPerLine to a row, the next rows below.
    public void Reposition()
    {
        var children = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        for (int i = 0; i < children.Count; i++)
        {
            int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = new Vector3(cellWidth * col, -cellHeight * row, children[i].localPosition.z);
        }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    int index = -1;
    float delta;

    // Cycles its object's sprite through the atlas names that start with the prefix, in name order.
    void Update()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null || framesPerSecond <= 0) return;
        List<string> names = sprite.atlas.sprites.Keys.Where(n => n.StartsWith(namePrefix, StringComparison.Ordinal)).ToList();
        if (names.Count == 0) return;
        if (index >= 0)
        {
            delta += Time.deltaTime;
            if (delta < 1f / framesPerSecond) return;
            delta -= 1f / framesPerSecond;
        }
        index = (index + 1) % names.Count;
        sprite.spriteName = names[index];
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear }
    public Method method = Method.Linear;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    protected float elapsed;

    // Samples from "from" to "to" over duration; at the end it stops and calls back.
    void Update()
    {
        elapsed += Time.deltaTime;
        float factor = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        OnUpdate(factor);
        if (factor < 1f) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp == null) tp = go.AddComponent<TweenPosition>();
        tp.from = go.transform.localPosition;
        tp.to = pos;
        tp.duration = duration;
        tp.elapsed = 0;
        tp.enabled = true;
        return tp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    // The alpha of the widget on its object, or else of the panel.
    protected override void OnUpdate(float factor)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { w.alpha = a; return; }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = a;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) => transform.localEulerAngles = Vector3.Lerp(from, to, factor);
}
