using System;
using Fenratro.Data;

namespace Fenratro.Features
{
    public interface ITimeSystem
    {
        DateTime CurrentTime { get; }
        TimeToken GetTimeToken(string name);
        void Register(string name, object action, int days, int hours);
        void Unregister(TimeToken token);
    }
}
