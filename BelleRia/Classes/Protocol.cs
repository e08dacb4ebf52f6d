namespace BelleRia.Classes
{
    /// <summary>
    /// A training protocol from TrainingData/golf_protocol_list.json: its name, which its
    /// exercises refer to, and the header image of its list.
    /// </summary>
    public class Protocol
    {
        public string ProtocolName { get; set; }
        public string ImageName { get; set; }
    }
}
