/// <summary>A widget that shows a controller's model.</summary>
public interface IView<T>
{
    Controller<T> Controller { get; set; }

    void UpdateView(T model);
}
