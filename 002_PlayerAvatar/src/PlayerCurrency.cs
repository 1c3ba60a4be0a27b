/*
 * Static access to the player's money and gems, stored in UserPreferences.instance.playerData,
 * with one Subject per currency that Rise notifies with the new total after each change. The
 * consume methods check the balance first and change nothing when it is too low: with 500 money,
 * ConsumeMoney(600) returns false, while ConsumeMoney(200) leaves 300 and raises 300.
 */
using Observable;

public class PlayerCurrency
{
    public static Subject<int> OnMoneyValueChanged = new Subject<int>();
    public static Subject<int> OnGemsValueChanged = new Subject<int>();

    public static int Money
    {
        get
        {
            return UserPreferences.instance.playerData.money;
        }
        private set
        {
            UserPreferences.instance.playerData.money = value;
        }
    }

    public static int Gems
    {
        get
        {
            return UserPreferences.instance.playerData.gems;
        }
        private set
        {
            UserPreferences.instance.playerData.gems = value;
        }
    }

    public static bool HaveMoney(int value)
    {
        return Money >= value;
    }
    public static bool HaveGems(int value)
    {
        return Gems >= value;
    }

    public static void AddMoney(int value)
    {
        // No balance check here; the value is added as given.
        Money += value;
        OnMoneyValueChanged.Rise(Money);
    }

    public static void AddGems(int value)
    {
        Gems += value;
        OnGemsValueChanged.Rise(Gems);
    }

    public static bool ConsumeMoney(int value)
    {
        if (!HaveMoney(value))
        {
            return false;
        }

        Money -= value;
        OnMoneyValueChanged.Rise(Money);
        return true;
    }

    public static bool ConsumeGems(int value)
    {
        if (!HaveGems(value))
        {
            return false;
        }

        Gems -= value;
        OnGemsValueChanged.Rise(Gems);
        return true;
    }
}
