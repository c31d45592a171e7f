namespace EvbeRix.Models
{
    /// <summary>
    /// A current or savings account; balances are ToMoney text.
    /// </summary>
    public class CASAItem
    {
        public string AccNumber { get; set; }
        public string AccName { get; set; }
        public string PrdName { get; set; }
        public string ABal { get; set; }
        public string CBal { get; set; }
        public string HBal { get; set; }
        public string Status { get; set; }
        public bool IsCredited { get; set; }
        public bool IsActive { get; set; }
        public string Image { get; set; }
    }
}
