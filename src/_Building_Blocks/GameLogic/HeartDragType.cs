/// <summary>
/// Three drag sizes, numbered small 0, medium 1 and big 2.
/// </summary>
public enum HeartDragType
{
    smallDrag, mediumDrag, bigDrag
}
