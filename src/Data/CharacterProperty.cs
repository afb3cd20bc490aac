namespace Fenratro.Data
{
    /// <summary>
    /// A character's stats. The number names the stat in flags and string keys ("CharacterProperty301"); the ten
    /// fighting stats 301-310 are the ones that achievements follow.
    /// </summary>
    public enum CharacterProperty
    {
        HP = 101,
        MP = 102,
        AP = 103,
        MaxAP = 104,
        RecoverAP = 105,
        Physique = 106,

        Poisoned = 201,
        Injured = 202,
        Wounded = 203,

        Speed = 301,
        Attack = 302,
        Direction = 303,
        Hit = 304,
        Dodge = 305,
        Fortune = 306,
        MaxHP = 307,
        MaxSP = 308,
        MaxMP = 309,
        Defence = 310,

        Money = 401,
        Moral = 402,
        Madness = 403,
        Reputation = 404
    }
}
