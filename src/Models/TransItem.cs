using System;

namespace EvbeRix.Models
{
    /// <summary>
    /// One row of a list of transactions.
    /// </summary>
    public class TransItem
    {
        public string CustomerName { get; set; }
        public string TransactionDescription { get; set; }
        public string TransactionAmount { get; set; }
        public DateTime Date { get; set; }
        public bool IsCredited { get; set; }
    }
}
