namespace EvbeRix.Models
{
    /// <summary>
    /// A loan card on the dashboard, which holds the loan in a transaction row's fields.
    /// </summary>
    public class LoanItem : TransItem
    {
    }
}
