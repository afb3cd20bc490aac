using Fenratro.Data;

namespace Fenratro.UI
{
    public class TypeInventoryController : Fenratro.UI.InventoryController
    {
        protected virtual int MatchNewType(InventoryItem item) { return default; }
        protected virtual bool IsFavoriteItem(InventoryEx itemEx) { return default; }
        protected virtual bool IsFavoriteItem(int idx) { return default; }
        public virtual void OnClose() { }
        public TypeInventoryController() : base(null) { }
        public TypeInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view) { }
    }
}
