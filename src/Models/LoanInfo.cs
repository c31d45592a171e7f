namespace EvbeRix.Models
{
    /// <summary>
    /// The details of one loan (its schedule) or one investment, as text ready to show.
    /// </summary>
    public class LoanInfo
    {
        public string AccName { get; set; }
        public string AccNumber { get; set; }
        public string LSAccount { get; set; }
        public string PrdName { get; set; }
        public string Branch { get; set; }
        public string LTermPeriod { get; set; }
        public string loanAmount { get; set; }
        public string interestRate { get; set; }
        public string interestAmount { get; set; }
        public string totalOutstanding { get; set; }
        public string EPSDate { get; set; }
        public string EPEDate { get; set; }
        public string terms { get; set; }
        public string loanFee { get; set; }
    }
}
