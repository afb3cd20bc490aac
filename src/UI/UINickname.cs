using System;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class UINickname : Fenratro.UI.UIForm
    {
        public Character Character { get; set; }
        public Action<string> UpdateNickName;
        public Action CloseOverlay;
    }
}
