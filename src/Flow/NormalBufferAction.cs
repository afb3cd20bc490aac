using Fenratro.Data;

namespace Fenratro.Flow
{
    public class NormalBufferAction
    {
        public NormalBufferAction(Character character, NormalBufferItem item) { }
    }
}
