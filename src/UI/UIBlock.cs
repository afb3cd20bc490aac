using System;
using Fenratro.GameInput;

namespace Fenratro.UI
{
    public class UIBlock : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        protected virtual void OnDestroy() { }
        public event Action EnterBlock;
        public UIInputSelectable InputSelectable { get; set; }
    }
}
