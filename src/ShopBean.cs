namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/Shop: the gold price of an item, which grows with each purchase
    /// </summary>
    public class ShopBean
    {
        public int id;
        public int itemID;
        public double price;
        public double growth;
    }
}
