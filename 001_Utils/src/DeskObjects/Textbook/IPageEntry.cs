/*
 * Page-content hooks; OnOpen and OnOpenDone default to empty bodies.
 */
namespace DeskObjects.Textbook
{
    public interface IPageEntry
    {
        public void Initialize(ScalableDeskObject scalable);

        public void OnOpen() { }

        public void OnOpenDone() { }
        
        public void OnClose();
    }
}
