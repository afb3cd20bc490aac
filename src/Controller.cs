public class Controller<TModel>
{
    public Controller(TModel model, params IView<TModel>[] views) { }
    protected TModel Model { get; set; }
    public void AddView(IView<TModel> v) { }
    public void RemoveView(IView<TModel> v) { }
}
