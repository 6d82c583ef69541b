namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/BoostsShop
    /// </summary>
    public class BoostsShopBean
    {
        public int id;
        public double Multiple;
    }
}
