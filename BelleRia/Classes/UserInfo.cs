using System;

namespace BelleRia.Classes
{
    /// <summary>
    /// A user's profile as kept in the database under users/UID.
    /// </summary>
    public class UserInfo
    {
        public string EmailAddress { get; set; }
        public string UserName { get; set; }
        /// <summary>Index into SignUpPageTwo.GetCountry; null when the profile page leaves it unchanged.</summary>
        public int? Country { get; set; }
        public string PppNumber { get; set; }
        public string DigicardNumber { get; set; }
        public DateTime DateOfBirth { get; set; }
        public int Sex { get; set; }
        public int Height { get; set; }
        public int Weight { get; set; }
        public string UID { get; set; }
    }
}
