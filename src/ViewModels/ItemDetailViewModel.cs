/*
 * Holds one Item for a detail page, titled with its Text when one is given.
 */
using EvbeRix.Models;

namespace EvbeRix.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        public Item Item { get; set; }
        public ItemDetailViewModel(Item item = null)
        {
            Title = item?.Text;
            Item = item;
        }
    }
}
