using System.Threading.Tasks;
using Ninject;

namespace Fenratro.Data
{
    public static class GameDataHepler
    {
        public static TitleSave GetTitleSave(byte[] buffer) { return default; }
        public static GameData LoadFile(byte[] buffer, IKernel kernel) { return default; }
        public static Task<GameData> LoadFileAsync(byte[] buffer, IKernel kernel) { return default; }
        public static byte[] SaveFile(GameData data, IKernel kernel) { return default; }
        public static Task<byte[]> SaveFileAsync(GameData data, IKernel kernel) { return default; }
    }
}
