/// <summary>
/// Fixed revive prices: 2 in hard money or 1000 in soft.
/// </summary>
public static class Defaults
{
    public static class Prices
    {
        public const int priceInHardForRevive = 2;
        public const int priceInSoftForRevive = 1000;
    }
}
