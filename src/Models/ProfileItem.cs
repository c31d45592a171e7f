namespace EvbeRix.Models
{
    /// <summary>
    /// The signed-in customer as the profile page shows them.
    /// </summary>
    public class ProfileItem
    {
        public string Image { get; set; }
        public string FullName { get; set; }
        public string Branch { get; set; }
    }
}
