/*
 * Row of three strings named Count, Item and Value.
 */
namespace BelviLix.Plugins.Models.Shunt
{
    public class ProductInfoItem
    {
        public string Count { get; set; }

        public string Item { get; set; }

        public string Value { get; set; }
    }
}
