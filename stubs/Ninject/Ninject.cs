// Stand-in for Ninject, which no registry serves: only the names the game uses.
namespace Ninject;

public interface IKernel
{
}

public class InjectAttribute : System.Attribute
{
}

public class OptionalAttribute : System.Attribute
{
}
