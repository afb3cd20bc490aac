namespace Fenratro.Battle
{
    public enum BattleProperty
    {
        AP,
        HP,
        MP
    }
}
