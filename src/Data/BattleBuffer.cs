using System;
using System.Linq;
using Fenratro.Battle;
using MoonSharp.Interpreter;

namespace Fenratro.Data
{
    /// <summary>
    /// A Lua script that reacts to battle events. The script defines functions named after the
    /// <see cref="BattleEventType"/> values (e.g. <c>function LearnSkill(skillId) ... end</c>); it sees the globals
    /// <c>characterId</c>, <c>character</c> (that character of the current game, if any) and <c>self</c> (the skill or item it came from).
    /// </summary>
    public class BattleBuffer
    {
        readonly Script script;
        readonly string name;

        public string CharacterId { get; }
        public BufferOrder Order { get; }

        public BattleBuffer(SkillNodeItem skillNode) : this(null, skillNode?.LuaCode, skillNode)
        {
        }

        public BattleBuffer(string characterId, string lua, object arg)
        {
            CharacterId = characterId;
            name = characterId ?? (arg as Item)?.Id;
            Order = (arg as ILuaScript)?.Order ?? BufferOrder.Zero;
            if (string.IsNullOrEmpty(lua))
                return;

            script = new Script(CoreModules.Preset_SoftSandbox);
            script.Globals["characterId"] = characterId;
            script.Globals["self"] = ToLua(script, arg);
            try
            {
                script.DoString(lua);
            }
            catch (InterpreterException e)
            {
                Logger.LogError($"{name} 的 Lua 有誤 : {e.DecoratedMessage}");
                script = null;
            }
        }

        /// <summary>Calls the script's function named after the event with the event's arguments, if it has one.</summary>
        public void OnEvent(BattleEventType type, params object[] args)
        {
            DynValue function = script?.Globals.Get(type.ToString());
            if (function == null || function.Type != DataType.Function)
                return;
            if (CharacterId != null)
                script.Globals["character"] = ToLua(script, Game.PlayData?.Character?[CharacterId]);
            try
            {
                script.Call(function, (args ?? Array.Empty<object>()).Select(a => ToLua(script, a)).ToArray());
            }
            catch (InterpreterException e)
            {
                Logger.LogError($"{name} 的 Lua 事件 {type} 有誤 : {e.DecoratedMessage}");
            }
        }

        static DynValue ToLua(Script script, object value)
        {
            if (value == null)
                return DynValue.Nil;
            Type type = value.GetType();
            if (type.IsEnum)
                return DynValue.NewNumber(Convert.ToInt32(value));
            if (!type.IsPrimitive && type != typeof(string) && !UserData.IsTypeRegistered(type))
                UserData.RegisterType(type);
            return DynValue.FromObject(script, value);
        }
    }
}
