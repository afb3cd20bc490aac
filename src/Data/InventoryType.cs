namespace Fenratro.Data
{
    /// <summary>Item kinds: a category is a small number, its sub-types are category * 100 + n.</summary>
    public enum InventoryType
    {
        Weapon = 1,
        Armor = 2,
        Book = 3,
        Food = 4,
        Medicine = 5,
        Material = 6,
        Poison = 7,
        Money = 9,
        Weapon_Armor = 12,

        Fist_Weapon = 101,
        Sword_Weapon = 102,
        Blade_Weapon = 103,
        Spear_Weapon = 104,
        Arrow_Weapon = 105,
        Short_Weapon = 106,

        Cloth_Armor = 201,
        Jewelry_Armor = 202,
        Fashion_Armor = 203,

        Fight_Book = 301,
        Sword_Book = 302,
        Blade_Book = 303,
        Spear_Book = 304,
        Arrow_Book = 305,
        Short_Book = 306,
        Neigong_Book = 307,
        Qinggong_Book = 308,

        Dish_Food = 401,

        Drug_Medicine = 501,
        Heal_Medicine = 502,

        Cutting = 601,
        Cooking = 602,
        Mix = 603,

        Smear_Poison = 701,
        Grass_Poison = 702
    }
}
