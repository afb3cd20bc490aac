using System;
using Fenratro.Data;

namespace Fenratro.Features
{
    public interface ITimeSystem
    {
        DateTime CurrentTime { get; }
        /// <summary>The token registered under name, or a token whose Name is null.</summary>
        TimeToken GetTimeToken(string name);
        /// <summary>Runs action (an IFlowNode or a System.Action) once the world time has passed days and hours more; replaces a token of the same name.</summary>
        void Register(string name, object action, int days, int hours);
        void Unregister(TimeToken token);
    }
}
