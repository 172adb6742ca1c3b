/// <summary>
/// The slider row of experience buttons: a horizontal layout with a size of its own.
/// </summary>
public class MyScrollableHorizontalLayout : UIHorizontalLayout
{
    private float fixedWidth, fixedHeight;

    public MyScrollableHorizontalLayout() : base(0)
    {
    }

    public void setSize(float width, float height)
    {
        fixedWidth = width;
        fixedHeight = height;
    }

    public override float width
    {
        get { return fixedWidth; }
    }

    public override float height
    {
        get { return fixedHeight; }
    }
}
