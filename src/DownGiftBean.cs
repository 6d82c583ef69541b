namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/DownGift: weight of a dropped egg's level, by position
    /// </summary>
    public class DownGiftBean
    {
        public int weight;
    }
}
