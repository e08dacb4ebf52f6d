using System;

namespace BelleRia.Classes
{
    /// <summary>
    /// The JSON body that SignUpPageTwo posts to the customer-registration API.
    /// </summary>
    public class POSTInfo
    {
        public string email { get; set; }
        public string name { get; set; }
        public string country { get; set; }
        public string app_name { get; set; }
        public string gender { get; set; }
        public DateTime birthday { get; set; }
        public DateTime registration_date { get; set; }
    }
}
