using System.Collections.Generic;

/// <summary>The controller of a model and the views that show it.</summary>
public class Controller<TModel>
{
    protected readonly List<IView<TModel>> views = new List<IView<TModel>>();

    public Controller(TModel model, params IView<TModel>[] views)
    {
        Model = model;
        if (views == null) return;
        foreach (var view in views)
            AddView(view);
    }

    protected TModel Model { get; set; }

    /// <summary>Binds the view to this controller and shows the model in it; a view already bound is left as it is.</summary>
    public virtual void AddView(IView<TModel> view)
    {
        if (view == null || views.Contains(view)) return;
        views.Add(view);
        view.Controller = this;
        view.UpdateView(Model);
    }

    public virtual void RemoveView(IView<TModel> view)
    {
        if (view == null || !views.Remove(view)) return;
        view.Controller = null;
    }

    protected void UpdateViews()
    {
        foreach (var view in views.ToArray())
            view.UpdateView(Model);
    }
}
