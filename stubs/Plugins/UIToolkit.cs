// Stand-in for the 2D sprite UI library: sprite sheets (UIToolkit), sprites, buttons, toggle
// buttons, layouts, placement as fractions of the parent or the screen, tweens over game time, and
// the touch handling that hit-tests the finger against the visible, enabled buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum UIxAnchor { Left, Center, Right, CENTER = Center }
public enum UIyAnchor { Top, Center, Bottom, BOTTOM = Bottom }

public struct UIEdgeOffsets
{
    public int top, left, bottom, right;
    public UIEdgeOffsets(int all) { top = left = bottom = right = all; }
}

public static class Easing
{
    /// <summary>
    /// This stub has only the linear ease, and it returns t unchanged. UIToolkit's Easing class
    /// also offers curved ease families.
    /// </summary>
    public static class Linear
    {
        public static float easeIn(float t) => t;
        public static float easeOut(float t) => t;
    }
}

/// <summary>
/// This class is empty here. UIToolkit's text instance holds a string and draws it with a font.
/// </summary>
public class UITextInstance { }

/// <summary>A sprite sheet: one component each. The first toolkit to update in a frame runs the
/// touches and the tweens of every sprite.</summary>
public class UIToolkit : MonoBehaviour
{
    internal static readonly List<UISprite> sprites = new List<UISprite>();
    internal static readonly List<Tween> tweens = new List<Tween>();
    static int handledFrame = -1;
    static UIButton pressed;
    /// <summary>The placeholder frame that every image has, before scale.</summary>
    public static Vector2 frameSize = new Vector2(60, 30);

    public UISprite addSprite(string name) => addSprite(name, 0, 0);
    public UISprite addSprite(string name, int xPos, int yPos) => new UISprite(this, name, xPos, yPos);

    internal static UIToolkit Default() => (UIToolkit)FindObjectOfType(typeof(UIToolkit));
    internal static IEnumerable<UISprite> Alive() => sprites.Where(s => s.manager).ToArray();
    public static IEnumerable<UISprite> Visible() => Alive().Where(s => !s.hidden);

    /// <summary>The front-most visible, enabled button under the point: the lowest zIndex, then
    /// the newest.</summary>
    public static UIButton ButtonAt(Vector3 p) => Visible().OfType<UIButton>().Where(b => !b.disabled && b.Hit(p))
        .OrderBy(b => b.zIndex).ThenByDescending(b => sprites.IndexOf(b)).FirstOrDefault();

    void Update()
    {
        if (handledFrame == Time.frameCount) return;
        handledFrame = Time.frameCount;
        sprites.RemoveAll(s => !s.manager);
        foreach (Tween t in tweens.ToArray()) if (t.Step(Time.deltaTime)) tweens.Remove(t);
        Vector3 p = Input.mousePosition;
        // Touches are read here from the mouse position and the Fire1 button, as one finger.
        // UIToolkit's own touch handling reads the device's touches.
        if (Input.GetButtonDown("Fire1"))
        {
            pressed = ButtonAt(p);
            pressed?.TouchDown();
        }
        if (Input.GetButtonUp("Fire1") && pressed != null)
        {
            UIButton b = pressed;
            pressed = null;
            if (!b.hidden && !b.disabled && b.manager && b.Hit(p)) b.TouchUpInside();
        }
    }
}

internal class Tween
{
    internal object owner;
    internal bool moves;
    internal float duration, elapsed;
    internal Func<float, float> ease;
    internal Action<float> apply;
    internal bool Step(float dt)
    {
        elapsed += dt;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        apply(ease(t));
        return t >= 1;
    }
}

/// <summary>Anything placed on screen. position is local to parentUIObject (x right, y up, so
/// negative y is down from the top), as the placement calls set it.</summary>
public class UIObject
{
    UIObject parent;
    Vector3 localPosition = Vector3.zero;
    public virtual Vector3 position { get { return localPosition; } set { localPosition = value; } }
    public virtual UIObject parentUIObject { get { return parent; } set { parent = value; } }
    public virtual Vector3 scale { get; set; } = Vector3.one;
    public virtual bool hidden { get; set; }
    public virtual float width => 0;
    public virtual float height => 0;

    internal Vector3 worldPosition => parent == null ? position : parent.worldPosition + position;
    float ParentWidth => parent == null ? Screen.width : parent.width;
    float ParentHeight => parent == null ? Screen.height : parent.height;

    void Place(float fromTop, float fromLeft, UIyAnchor yAnchor, UIxAnchor xAnchor)
    {
        float pw = ParentWidth, ph = ParentHeight;
        float x = xAnchor == UIxAnchor.Left ? fromLeft * pw : xAnchor == UIxAnchor.Center ? (pw - width) / 2f + fromLeft * pw : pw - width - fromLeft * pw;
        float y = yAnchor == UIyAnchor.Top ? fromTop * ph : yAnchor == UIyAnchor.Center ? (ph - height) / 2f + fromTop * ph : ph - height - fromTop * ph;
        position = new Vector3(x, -y, position.z);
    }

    public void positionFromTopLeft(float percentFromTop, float percentFromLeft) => Place(percentFromTop, percentFromLeft, UIyAnchor.Top, UIxAnchor.Left);
    public void positionFromTopLeft(float percentFromTop) => positionFromTopLeft(percentFromTop, 0);
    public void positionFromTopRight(float percentFromTop, float percentFromRight) => Place(percentFromTop, percentFromRight, UIyAnchor.Top, UIxAnchor.Right);
    public void positionFromTop(float percentFromTop) => positionFromTop(percentFromTop, 0);
    public void positionFromTop(float percentFromTop, float percentFromLeft) => Place(percentFromTop, percentFromLeft, UIyAnchor.Top, UIxAnchor.Center);
    public void positionFromBottom(float percentFromBottom) => positionFromBottom(percentFromBottom, 0);
    public void positionFromBottom(float percentFromBottom, float percentFromLeft) => Place(percentFromBottom, percentFromLeft, UIyAnchor.Bottom, UIxAnchor.Center);
    public void positionFromBottom(float percentFromBottom, float percentFromLeft, UIyAnchor yAnchor, UIxAnchor xAnchor) => Place(percentFromBottom, percentFromLeft, yAnchor, xAnchor);
    public void positionFromBottomLeft() => positionFromBottomLeft(0, 0);
    public void positionFromBottomLeft(float percentFromBottom, float percentFromLeft) => Place(percentFromBottom, percentFromLeft, UIyAnchor.Bottom, UIxAnchor.Left);
    public void positionFromBottomRight() => positionFromBottomRight(0, 0);
    public void positionFromBottomRight(float percentFromBottom, float percentFromRight) => Place(percentFromBottom, percentFromRight, UIyAnchor.Bottom, UIxAnchor.Right);
    public void positionFromLeft(float percentFromTop) => positionFromLeft(percentFromTop, 0);
    public void positionFromLeft(float percentFromTop, float percentFromLeft) => Place(percentFromTop, percentFromLeft, UIyAnchor.Center, UIxAnchor.Left);
    public void positionFromLeft(float percentFromTop, float percentFromLeft, UIyAnchor yAnchor, UIxAnchor xAnchor) => Place(percentFromTop, percentFromLeft, yAnchor, xAnchor);
    public void positionFromRight(float percentFromTop) => positionFromRight(percentFromTop, 0);
    public void positionFromRight(float percentFromTop, float percentFromRight) => Place(percentFromTop, percentFromRight, UIyAnchor.Top, UIxAnchor.Right);
    public void positionCenter() => Place(0, 0, UIyAnchor.Center, UIxAnchor.Center);
    public void positionFromCenter(float percentFromTop, float percentFromLeft) => Place(percentFromTop, percentFromLeft, UIyAnchor.Center, UIxAnchor.Center);

    /// <summary>Moves to target over duration seconds of game time.</summary>
    public void positionTo(float duration, Vector3 target, Func<float, float> ease)
    {
        // This stub returns nothing. UIToolkit's positionTo returns the UIAnimation it starts.
        Vector3 start = position;
        UIToolkit.tweens.RemoveAll(t => t.owner == this && t.moves);
        UIToolkit.tweens.Add(new Tween { owner = this, moves = true, duration = duration, ease = ease, apply = f => position = Vector3.Lerp(start, target, f) });
    }
}

public class UISprite : UIObject
{
    internal UIToolkit manager;
    public string imageName;
    public int zIndex;
    public float alpha = 1f;
    Vector2 size;
    bool sized;

    internal UISprite(UIToolkit toolkit, string name, int xPos, int yPos)
    {
        manager = toolkit ?? UIToolkit.Default();
        imageName = name;
        position = new Vector3(xPos, -yPos, 0);
        UIToolkit.sprites.Add(this);
    }

    public override float width => sized ? size.x : UIToolkit.frameSize.x * scale.x;
    public override float height => sized ? size.y : UIToolkit.frameSize.y * scale.y;
    public override Vector3 scale { get { return base.scale; } set { base.scale = value; sized = false; } }
    public void setSize(float width, float height) { size = new Vector2(width, height); sized = true; }
    public void setSpriteImage(string name) { imageName = name; }

    public void alphaFromTo(float duration, float start, float target, Func<float, float> ease)
    {
        // This stub returns nothing. UIToolkit's alphaFromTo returns the UIAnimation it starts.
        alpha = start;
        UIToolkit.tweens.Add(new Tween { duration = duration, ease = ease, apply = f => alpha = start + (target - start) * f });
    }

    /// <summary>The sprite's screen rect: x from the left, y from the bottom.</summary>
    public Rect screenRect
    {
        get { Vector3 w = worldPosition; return new Rect(w.x, Screen.height + w.y - height, width, height); }
    }
}

public class UIButton : UISprite
{
    public event Action<UIButton> onTouchDown, onTouchUpInside;
    public bool disabled;
    public string highlightedImageName;
    public UIEdgeOffsets normalTouchOffsets, highlightedTouchOffsets;
    internal bool highlighted;

    protected UIButton(UIToolkit toolkit, string image, string highlightedImage, int x, int y) : base(toolkit, image, x, y) { highlightedImageName = highlightedImage; }
    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename) => create(manager, filename, highlightedFilename, 0, 0);
    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos) => new UIButton(manager, filename, highlightedFilename, xPos, yPos);

    internal bool Hit(Vector3 p)
    {
        Rect r = screenRect;
        UIEdgeOffsets o = highlighted ? highlightedTouchOffsets : normalTouchOffsets;
        return p.x >= r.x - o.left && p.x <= r.x + r.width + o.right && p.y >= r.y - o.bottom && p.y <= r.y + r.height + o.top;
    }
    internal virtual void TouchDown() { highlighted = true; onTouchDown?.Invoke(this); }
    internal virtual void TouchUpInside() { highlighted = false; onTouchUpInside?.Invoke(this); }
}

public class UIToggleButton : UIButton
{
    public event Action<UIToggleButton, bool> onToggle;
    readonly string normalImage, selectedImage;
    bool isSelected;

    UIToggleButton(UIToolkit toolkit, string image, string selected, string highlighted, int x, int y) : base(toolkit, image, highlighted, x, y)
    {
        normalImage = image; selectedImage = selected;
    }
    public static UIToggleButton create(string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos) => create(null, filename, selectedFilename, highlightedFilename, xPos, yPos);
    public static UIToggleButton create(UIToolkit manager, string filename, string selectedFilename, string highlightedFilename) => create(manager, filename, selectedFilename, highlightedFilename, 0, 0);
    public static UIToggleButton create(UIToolkit manager, string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos) =>
        new UIToggleButton(manager, filename, selectedFilename, highlightedFilename, xPos, yPos);

    /// <summary>Setting it to a new value raises onToggle, as a tap does.</summary>
    public bool selected
    {
        get { return isSelected; }
        set
        {
            if (isSelected == value) return;
            isSelected = value;
            imageName = value ? selectedImage : normalImage;
            onToggle?.Invoke(this, value);
        }
    }
    internal override void TouchUpInside() { base.TouchUpInside(); selected = !selected; }
}

/// <summary>Layouts place their children; hidden and scale reach every child.</summary>
public abstract class UIAbstractContainer : UIObject
{
    protected readonly List<UIObject> children = new List<UIObject>();
    bool isHidden;
    public override bool hidden { get { return isHidden; } set { isHidden = value; foreach (UIObject c in children) c.hidden = value; } }
    public override Vector3 scale { get { return base.scale; } set { base.scale = value; foreach (UIObject c in children) c.scale = value; Arrange(); } }
    public void addChild(params UISprite[] sprites)
    {
        foreach (UISprite s in sprites) { children.Add(s); Adopt(s); }
        Arrange();
    }
    /// <summary>Takes every child out; with removeFromManager their sprites leave their toolkits.</summary>
    public void removeAllChild(bool removeFromManager)
    {
        if (removeFromManager) foreach (UISprite s in children.OfType<UISprite>()) s.manager = null;
        children.Clear();
    }
    protected virtual void Adopt(UIObject child) { child.parentUIObject = this; }
    protected virtual void Arrange() { }
    public override float width => children.Count == 0 ? 0 : children.Max(c => c.position.x + c.width);
    public override float height => children.Count == 0 ? 0 : children.Max(c => -c.position.y + c.height);
}

public class UIVerticalLayout : UIAbstractContainer
{
    readonly int spacing;
    public UIVerticalLayout() : this(0) { }
    public UIVerticalLayout(int spacing) { this.spacing = spacing; }
    protected override void Arrange()
    {
        float y = 0;
        foreach (UIObject c in children) { c.position = new Vector3(0, -y, c.position.z); y += c.height + spacing; }
    }
}

public class UIHorizontalLayout : UIAbstractContainer
{
    readonly int spacing;
    public UIHorizontalLayout(int spacing) { this.spacing = spacing; }
    protected override void Arrange()
    {
        float x = 0;
        foreach (UIObject c in children) { c.position = new Vector3(x, 0, c.position.z); x += c.width + spacing; }
    }
}

/// <summary>Children keep their own places; one with no parent yet is placed in the layout.</summary>
public class UIAbsoluteLayout : UIAbstractContainer
{
    protected override void Adopt(UIObject child) { if (child.parentUIObject == null) child.parentUIObject = this; }
}
