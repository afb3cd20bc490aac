using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>
    /// One stat of a character: <see cref="Base"/> is its own value, <see cref="Value"/> the value in use
    /// (base plus what buffers, titles and talents add). Moving the base moves the value with it;
    /// <see cref="Diff"/> is the amount of the last change.
    /// </summary>
    public class Property
    {
        [JsonProperty("Base")]
        int _base;
        [JsonProperty("Value")]
        int _value;

        [JsonIgnore]
        public int Value
        {
            get => _value;
            set
            {
                Diff = value - _value;
                _value = value;
            }
        }

        [JsonIgnore]
        public int Diff { get; set; }

        [JsonIgnore]
        public int Base
        {
            get => _base;
            set
            {
                Value += value - _base;
                _base = value;
            }
        }

        public override string ToString()
        {
            return $"{Value} ({Base})";
        }
    }
}
