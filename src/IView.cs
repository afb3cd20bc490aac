public interface IView<T>
{
}
