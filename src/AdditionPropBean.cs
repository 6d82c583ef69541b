using EnumType;

namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/AdditionProp: one level of a prop
    /// </summary>
    public class AdditionPropBean
    {
        public AdditionPropType type;
        public int level;
        public double value;
        /// <summary>
        /// Hex colour of the runway icons at this level
        /// </summary>
        public string Color;
    }
}
