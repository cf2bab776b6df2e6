namespace DeskObjects
{
    /// <summary>
    /// A desk object that can be enlarged; Scale toggles it, so the holder of
    /// ScalableDeskObject.LastScalable can be shrunk when another one opens.
    /// </summary>
    public interface IScalable
    {
        void Scale();
    }
}
