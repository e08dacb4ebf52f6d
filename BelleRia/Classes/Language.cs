namespace BelleRia.Classes
{
    /// <summary>
    /// A language the picker offers: the name shown and the culture name it switches to.
    /// </summary>
    public class Language
    {
        public string DisplayName { get; set; }
        public string ShortName { get; set; }
    }
}
