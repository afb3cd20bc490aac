using Fenratro.Mod;

using System.Threading.Tasks;

namespace Fenratro.Platform
{
    public interface ICloudModManager
    {
        bool IsSupportRemoteMod { get; }
        Task<bool> UpdateModAsync(ModInfo info, bool create = false);
    }
}
