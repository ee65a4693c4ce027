/// <summary>
/// Every item of the game. Fists is 0: type 0 means "no item" to loot and crates.
/// </summary>
public enum ItemType
{
    Fists = 0,

    // Weapons and tools
    PickAxe,
    Knife,
    Axe,
    Club,
    Sword,
    Bow,
    Arrow,
    FishingPole,

    // Resources
    Wood,
    Stone,
    Iron,
    Flower,
    Bottle,
    Campfire,
    AnimalSkin,
    Charcoal,
    Flint,
    Fiber,
    Stick,
    Rope,
    Nail,
    Cloth,
    Leather,
    Oil,

    // Food and healing
    FirstAidAdd,
    HealthPack,
    HealPotion,
    Fish,
    Meat,
    FriedMeat,
    Carrot,
    CarrotSeed,
    CornSeed,
    SunflowerSeed,

    // Clothes
    ClothShirt,
    ClothPlants,
    ClothBoots,
    YBody,
    YHands,

    // Builds
    Boat,
    BFloor,
    BWall,
    BWallWW,
    BWallWD,
    BStair,
    BRoof,
    BBed,
    BBox,
    BTorch,
    BTable,
    BTableM,
    BTableS,
    BTableW,
    BTableA,
    BTableB,
    BMetalTrap
}

/// <summary>
/// What a click on an inventory stack does. NotSet (0) is a plain resource.
/// </summary>
public enum ItemUsingType
{
    NotSet = 0,
    Eat,
    Use,
    Equip,
    PlayPhrase,
    Loot,
    Poot,
    Wear
}

public enum ItemClass
{
}

// Clothes slots
public enum Slot
{
    head,
    body,
    hand,
    lags,
    steps
}

public enum BotType
{
    Animal,
    Fish,
    Random,
    Bird
}

public enum BotState
{
    Idle,
    Walk,
    Run,
    Attack,
    Death
}

public enum BotAggressiveness
{
    Aggressive,
    Calm,
    Weak,
    Flee
}

/// <summary>
/// Main is the player's own list; the others belong to the craft tables (BTableW, BTableA, BTableB).
/// </summary>
public enum RecipeList
{
    Main,
    WeaponTable,
    ChemistryTable,
    WorkShop
}
