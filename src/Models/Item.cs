/*
 * A plain holder for one piece of text, with no behaviour.
 */
namespace EvbeRix.Models
{
    public class Item
    {
        public string Text { get; set; }
    }
}
