namespace ZENDARIX.UI
{
    /// <summary>
    /// Something that Interactable can drag.
    /// </summary>
    public interface IClickable
    {
        bool CanDrag();
    }
}
