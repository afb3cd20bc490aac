using Fenratro.Data;
using Xunit;

namespace Fenratro.Tests
{
    public class BuildTests
    {
        [Fact]
        public void GameDataTypeLoads()
        {
            Assert.Equal("Fenratro.Data", typeof(GameData).Namespace);
        }
    }
}
